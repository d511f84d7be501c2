/*
 * Switches radix in turn through Bin, Oct, Dec, Hex and Real, and checks that the current value
 * converts, that digits invalid in a radix are dropped as typed, and that the Functions menu
 * changes. It also checks that the menu bar and the angle choice stay in place. The later steps
 * check the logic operations in Dec and Hex, and hex letter entry.
 */
using System.Windows.Forms;
using Xunit;

namespace FunctionCalculator.Tests
{
	public class RadixTests
	{
		[Fact]
		public void RadixConvertsDropsDigitsAndKeepsTheMenus()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Show();
				Application.DoEvents();
				// The height is read after Show and DoEvents so that it includes the menu bar
				// layout.
				int clientHeight = form.ClientSize.Height;
				// Rad is chosen before the loop so each radix switch can be checked for leaving it
				// selected.
				form.Do("Others|Angle|Rad 10");
				// Columns: radix, value shown after the switch, digits typed after clearing, value
				// expected, Functions items. The value passes along: 10 becomes 1010, binary 101
				// (5) becomes octal 5, octal 17 becomes 15, 98 becomes hex 62, and 1A becomes 26.
				foreach (string[] change in new[] {
					new[] { "Bin", "1010", "1021", "101", "x^2 Logic Integer" },
					new[] { "Oct", "5", "1789", "17", "x^2 Logic Integer" },
					new[] { "Dec", "15", "98", "98", "x^2 Logic Integer" },
					new[] { "Hex", "62", "1A", "1A", "x^2 Logic Integer A B C D E F" },
					new[] { "Real", "26", "7#5", "7.5", "% 1/x x^2 sqrt x^y Trigo Exp&Log Integer" } })
				{
					form.Do("Others|Radix|" + change[0]);
					Application.DoEvents();
					Assert.Equal(change[1], form.Display);
					form.Do("\b" + change[2]);
					Assert.Equal(change[3], form.Display);

					Assert.Equal("Functions Others", form.Texts());
					Assert.Equal(change[4], form.Texts("Functions"));
					// The menu bar still takes its room above the client area.
					Assert.True(form.ClientSize.Height <= clientHeight);
					Assert.True(form.Item("Others", "Radix", change[0]).Checked);
					Assert.True(form.Item("Others", "Angle", "Rad").Checked);
					Assert.False(form.Item("Others", "Angle", "Deg").Checked);
				}

				// 12 And 10 = 8, then 8 Or 3 = 11, then 11 Xor 1 = 10.
				form.Do("Others|Radix|Dec \b12 Functions|Logic|And 10 Return");
				Assert.Equal("8", form.Display);
				form.Do("Functions|Logic|Or 3 Return");
				Assert.Equal("11", form.Display);
				form.Do("Functions|Logic|Xor 1 Return");
				Assert.Equal("10", form.Display);
				form.Do("Others|Radix|Hex \bfffffffff Functions|Logic|And ff Return");
				Assert.Equal("FF", form.Display);
			}
		}

		[Fact]
		public void HexLettersFromKeysAndFunctionsMenu()
		{
			using (CalcForm form = new CalcForm())
			{
				// In the Real radix, typed a and b are ignored.
				form.Do("1ab");
				Assert.Equal("1", form.Display);
				// In Hex, typed letters and the C and F menu items are all accepted and shown in
				// upper case.
				form.Do("Others|Radix|Hex \b1ab Functions|C Functions|F e");
				Assert.Equal("1ABCFE", form.Display);
			}
		}
	}
}
