/*
 * Each test builds a fresh CalcForm and drives it with Do strings, in which space-separated steps
 * are typed keys, key names or menu paths, and then reads Display or the pixels of an indicator
 * cell. Keys and menu items feed the same calculator state, so a step string can mix entry,
 * operators and functions. Every case here starts from a new form and disposes it at the end.
 */
using Xunit;

namespace FunctionCalculator.Tests
{
	public class FunctionTests
	{
		[Fact]
		public void SameOperatorTwiceRepeatsTheStoredOperand()
		{
			using (CalcForm form = new CalcForm())
			{
				// Pressing Left twice lights ConstArea. Left combines as multiplication here: 5
				// then 3 gives 15.
				form.Do("5 Left Left");
				Assert.True(form.Lit("ConstArea"));
				form.Do("3 Return");
				Assert.Equal("15", form.Display);
				// The stored 5 is reused with the new entry, so 4 gives 20 and the constant
				// indicator stays lit.
				form.Do("4 Return");
				Assert.Equal("20", form.Display);
				Assert.True(form.Lit("ConstArea"));
			}
		}

		/// <summary>
		/// In the step strings, '#' types the decimal point, so 0#5 is 0.5. An error shows as
		/// "Error! " with a trailing space. With a percent after Up, 200 and 10 give 220, while
		/// after Left they give 20.
		/// </summary>
		[Theory]
		[InlineData("200 Up 10 Functions|%", "220")]
		[InlineData("200 Left 10 Functions|%", "20")]
		[InlineData("4 Functions|1/x", "0.25")]
		[InlineData("3 Functions|x^2", "9")]
		[InlineData("999999999999999 Functions|x^2", "Error! ")]
		[InlineData("19 Functions|Integer|x! Up 999999999999999 Functions|%", "Error! ")]
		[InlineData("16 Functions|sqrt", "4")]
		[InlineData("2 Functions|x^y 10 Return", "1024")]
		[InlineData("30 Functions|Trigo|sin", "0.5")]
		[InlineData("60 Functions|Trigo|cos", "0.5")]
		[InlineData("45 Functions|Trigo|tan", "1")]
		[InlineData("0#5 Functions|Trigo|asin", "30")]
		[InlineData("0#5 Functions|Trigo|acos", "60")]
		[InlineData("1 Functions|Trigo|atan", "45")]
		[InlineData("0#75 Functions|Trigo|hyp|asinh Functions|Trigo|hyp|sinh", "0.75")]
		[InlineData("1#25 Functions|Trigo|hyp|acosh Functions|Trigo|hyp|cosh", "1.25")]
		[InlineData("0#6 Functions|Trigo|hyp|atanh Functions|Trigo|hyp|tanh", "0.6")]
		[InlineData("3 Functions|Exp&Log|10^x", "1000")]
		[InlineData("1 Functions|Exp&Log|exp Functions|Exp&Log|ln", "1")]
		[InlineData("1000 Functions|Exp&Log|log10", "3")]
		[InlineData("2#7 Functions|Integer|Round", "3")]
		[InlineData("5 Functions|Integer|x!", "120")]
		[InlineData("19 Functions|Integer|x!", "Error! ")]
		[InlineData("5 Functions|Integer|xPy 2 Return", "20")]
		[InlineData("5 Functions|Integer|xCy 2 Return", "10")]
		public void RealFunctionsMenu(string steps, string shown)
		{
			using (CalcForm form = new CalcForm())
			{
				form.Do(steps);
				Assert.Equal(shown, form.Display);
			}
		}

		[Fact]
		public void AngleUnitRulesTrigAndIndicator()
		{
			using (CalcForm form = new CalcForm())
			{
				// On a new form sin 90 gives 1, so input is read as degrees.
				form.Do("90 Functions|Trigo|sin");
				Assert.Equal("1", form.Display);
				int[] deg = form.Indicator("angle");

				// In grads, 100 is a right angle, so sin gives 1 again.
				form.Do("Others|Angle|Grad 100 Functions|Trigo|sin");
				Assert.Equal("1", form.Display);
				int[] grad = form.Indicator("angle");

				// In radians, asin 1 gives pi/2, shown to 14 decimals.
				form.Do("Others|Angle|Rad 1 Functions|Trigo|asin");
				Assert.Equal("1.5707963267949", form.Display);
				int[] rad = form.Indicator("angle");

				// Each angle unit must draw a different indicator, and only the chosen menu item
				// is checked.
				Assert.NotEqual(deg, grad);
				Assert.NotEqual(grad, rad);
				Assert.NotEqual(deg, rad);
				Assert.True(form.Item("Others", "Angle", "Rad").Checked);
				Assert.False(form.Item("Others", "Angle", "Deg").Checked);
			}
		}
	}
}
