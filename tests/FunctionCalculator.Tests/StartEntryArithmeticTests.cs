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
				key.DeleteValue("KeyPanelMode", false);
				key.DeleteValue("KeyPanelDirectory", false);
			}
			using (CalcForm form = new CalcForm())
			{
				form.Show();
				Application.DoEvents();
				Assert.Equal("Functions Others", form.Texts());
				Assert.Equal("0", form.Display);
				Assert.True(form.Lit("angle"));
				Assert.False(form.Lit("arith"));
				Assert.True(form.Item("Others", "Skin", "Default").Checked);
			}
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CalcForm.SettingsKey))
			{
				Assert.Equal(1, key.GetValue("KeyPanelMode"));
				Assert.Equal("", key.GetValue("KeyPanelDirectory"));
			}
		}

		[Fact]
		public void NumberEntryByKeysAndPanel()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Type("12#5#3");
				Assert.Equal("12.53", form.Display);
				form.Type("*");
				Assert.Equal("-12.53", form.Display);
				form.Type("\b");
				Assert.Equal("0", form.Display);
				form.Type("12345678901234567890");
				Assert.Equal("123456789012345", form.Display);

				form.ClickArea("clrBtn");
				Assert.Equal("0", form.Display);
				form.ClickArea("pad4");
				form.ClickArea("period");
				form.ClickArea("pad2");
				form.ClickArea("sign");
				Assert.Equal("-4.2", form.Display);
			}
		}

		[Fact]
		public void ArithmeticByKeysAndPanel()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Type("12");
				form.Press(Keys.Up);
				Assert.True(form.Lit("arith"));
				form.Type("3");
				form.Press(Keys.Return);
				Assert.Equal("15", form.Display);
				Assert.False(form.Lit("arith"));

				// Chains accumulate: 15 + 5 × 2 = gives 40.
				form.Press(Keys.Up);
				form.Type("5");
				form.Press(Keys.Left);
				Assert.Equal("20", form.Display);
				form.Type("2");
				form.Press(Keys.Return);
				Assert.Equal("40", form.Display);

				// A zero divisor skips the division; the 0 entered stays shown.
				form.Press(Keys.Right);
				form.Type("0");
				form.Press(Keys.Return);
				Assert.Equal("0", form.Display);

				form.ClickArea("pad5");
				form.ClickArea("arrowUp");
				form.ClickArea("pad7");
				form.ClickArea("enterBtn");
				Assert.Equal("12", form.Display);
				form.ClickArea("arrowRight");
				form.ClickArea("pad3");
				form.ClickArea("enterBtn");
				Assert.Equal("36", form.Display);
			}
		}
	}
}
