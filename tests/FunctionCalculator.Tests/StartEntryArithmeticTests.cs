/*
 * Covers first start on a profile without saved settings, number entry from keys and from panel
 * clicks, and arithmetic chains including division by zero and overflow. Panel clicks go through
 * ClickArea, which finds each button's centre in the built-in mask image.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace FunctionCalculator.Tests
{
	public class StartEntryArithmeticTests
	{
		[Fact]
		public void StartOnFreshProfileShowsZeroDegAndWritesSettings()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CalcForm.SettingsKey))
			{
				// The false argument lets the delete pass when the value is already missing, which
				// simulates a fresh profile.
				key.DeleteValue("KeyPanelMode", false);
				key.DeleteValue("KeyPanelDirectory", false);
			}
			using (CalcForm form = new CalcForm())
			{
				form.Show();
				Application.DoEvents();
				Assert.Equal("Functions Others", form.Texts());
				Assert.Equal("0", form.Display);
				// On start the angle indicator is lit and the arithmetic indicator is dark.
				Assert.True(form.Lit("angle"));
				Assert.False(form.Lit("arith"));
				Assert.True(form.Item("Others", "Skin", "Default").Checked);
			}
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CalcForm.SettingsKey))
			{
				// A fresh start writes the defaults: mode 1 and an empty skin directory.
				Assert.Equal(1, key.GetValue("KeyPanelMode"));
				Assert.Equal("", key.GetValue("KeyPanelDirectory"));
			}
		}

		[Fact]
		public void NumberEntryByKeysAndPanel()
		{
			using (CalcForm form = new CalcForm())
			{
				// '#' types the decimal point, '*' toggles the sign and '\b' clears the entry back
				// to 0.
				form.Do("12#5#3");
				Assert.Equal("12.53", form.Display);
				form.Do("*");
				Assert.Equal("-12.53", form.Display);
				form.Do("\b");
				Assert.Equal("0", form.Display);
				// Entry stops at 15 digits and ignores the rest of the 20 typed.
				form.Do("12345678901234567890");
				Assert.Equal("123456789012345", form.Display);
				// A sign toggled between digits stays in the value.
				form.Do("\b1*23 Up 1 Return");
				// The entry is -123, and adding 1 gives -122.
				Assert.Equal("-122", form.Display);

				form.ClickArea("clrBtn");
				Assert.Equal("0", form.Display);
				// The buttons give 4, a point, 2 and a sign change, which shows -4.2.
				form.ClickArea("pad4", "period", "pad2", "sign");
				Assert.Equal("-4.2", form.Display);
			}
		}

		[Fact]
		public void ArithmeticByKeysAndPanel()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Do("12 Up");
				Assert.True(form.Lit("arith"));
				form.Do("3 Return");
				Assert.Equal("15", form.Display);
				Assert.False(form.Lit("arith"));

				// Chains accumulate: 15 + 5 × 2 = gives 40.
				form.Do("Up 5 Left");
				Assert.Equal("20", form.Display);
				form.Do("2 Return");
				Assert.Equal("40", form.Display);

				// A zero divisor skips the division; the 0 entered stays shown.
				form.Do("Right 0 Return");
				Assert.Equal("0", form.Display);

				// Past decimal's range the result is the error, and adding to it stays one.
				form.Do("999999999999999 Left 999999999999999 Return");
				Assert.Equal("Error! ", form.Display);
				form.Do("Up 1 Return");
				Assert.Equal("Error! ", form.Display);

				// The panel's arrowUp adds like the Up key: 5 + 7 = 12.
				form.ClickArea("pad5", "arrowUp", "pad7", "enterBtn");
				Assert.Equal("12", form.Display);
				// The chain continues from 12, and the test expects 36 after arrowRight, 3 and
				// Enter.
				form.ClickArea("arrowRight", "pad3", "enterBtn");
				Assert.Equal("36", form.Display);
			}
		}
	}
}
