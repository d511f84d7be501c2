/*
 * Builds skin folders next to the program from its built-in images, with the panel corner marked
 * red. It checks that only the complete folder is listed, that choosing it redraws with its panel,
 * that the choice is saved to the registry and restored by a new form, and that Default switches
 * back. The finally block removes the folders and resets the saved skin settings.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace FunctionCalculator.Tests
{
	public class SkinTests
	{
		static Color Corner(CalcForm form)
		{
			// Return causes a redraw, so offImg holds the current skin's panel before its corner
			// pixel is read.
			form.Do("Return");
			return ((Bitmap)form.Field("offImg")).GetPixel(1, 1);
		}

		[Fact]
		public void SkinFolderIsListedChosenSavedAndRestored()
		{
			string exeDirectory = Path.GetDirectoryName(typeof(FunctionCalculatorForm).Assembly.Location);
			string skin = Path.Combine(exeDirectory, "TestSkin");
			// This folder gets only the panel, mask and num1 images, without num2.
			string incomplete = Path.Combine(exeDirectory, "TestIncomplete");
			Directory.CreateDirectory(skin);
			Directory.CreateDirectory(incomplete);
			try
			{
				using (Bitmap panel = CalcForm.BuiltIn("calcPanel.gif"))
				{
					panel.SetPixel(1, 1, Color.Red);
					panel.Save(Path.Combine(skin, "panel.png"), ImageFormat.Png);
					panel.Save(Path.Combine(incomplete, "panel.png"), ImageFormat.Png);
				}
				CalcForm.BuiltIn("panelColor.gif").Save(Path.Combine(skin, "mask.gif"), ImageFormat.Gif);
				CalcForm.BuiltIn("num1.gif").Save(Path.Combine(skin, "num1.gif"), ImageFormat.Gif);
				CalcForm.BuiltIn("num2.gif").Save(Path.Combine(skin, "num2.bmp"), ImageFormat.Bmp);
				File.Copy(Path.Combine(skin, "mask.gif"), Path.Combine(incomplete, "mask.gif"));
				File.Copy(Path.Combine(skin, "num1.gif"), Path.Combine(incomplete, "num1.gif"));

				using (CalcForm form = new CalcForm())
				{
					// Only Default and TestSkin are listed, so the folder without num2 is left
					// out.
					Assert.Equal(new[] { "Default", "TestSkin" }, form.Texts("Others", "Skin").Split(' '));
					form.Do("Others|Skin|TestSkin");
					Assert.Equal(Color.Red.ToArgb(), Corner(form).ToArgb());
					form.Do("12 Up 3 Return");
					Assert.Equal("15", form.Display);
				}
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CalcForm.SettingsKey))
				{
					// Once the form is gone, mode 0 and the folder name are stored.
					Assert.Equal(0, key.GetValue("KeyPanelMode"));
					Assert.Equal("TestSkin", key.GetValue("KeyPanelDirectory"));
				}
				using (CalcForm form = new CalcForm())
				{
					// A new form reads the saved choice back and draws the red corner without
					// being told.
					Assert.True(form.Item("Others", "Skin", "TestSkin").Checked);
					Assert.Equal(Color.Red.ToArgb(), Corner(form).ToArgb());
					form.Do("Others|Skin|Default");
					Assert.NotEqual(Color.Red.ToArgb(), Corner(form).ToArgb());
					Assert.True(form.Item("Others", "Skin", "Default").Checked);
				}
			}
			finally
			{
				Directory.Delete(skin, true);
				Directory.Delete(incomplete, true);
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CalcForm.SettingsKey))
				{
					// Mode 1 with an empty directory is what a fresh start writes, so later forms
					// start with the Default skin.
					key.SetValue("KeyPanelMode", 1);
					key.SetValue("KeyPanelDirectory", "");
				}
			}
		}
	}
}
