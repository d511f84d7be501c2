/*
 * Drives the Others menu for memory, all-clear, constants, operand swap, D:M:S, clipboard editing
 * and Quit, and checks the display, the indicator cells, the clipboard and the registry.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace FunctionCalculator.Tests
{
	public class OthersMenuTests
	{
		[Fact]
		public void MemoryAddsSubtractsRecallsAndClears()
		{
			using (CalcForm form = new CalcForm())
			{
				// A '\b' after each M+ or M- clears the entry, so the next digits start a new
				// number: 5 + 3 - 2 leaves 6 in memory.
				form.Do("5 Others|Mem|M+ \b3 Others|Mem|M+ \b2 Others|Mem|M- \b");
				Assert.True(form.Lit("MemoryArea"));
				form.Do("Others|Mem|MR");
				Assert.Equal("6", form.Display);
				// After MC, MR shows 0 and the memory indicator goes dark.
				form.Do("Others|Mem|MC Others|Mem|MR");
				Assert.Equal("0", form.Display);
				Assert.False(form.Lit("MemoryArea"));
			}
		}

		[Fact]
		public void AllClearKeepsMemory()
		{
			using (CalcForm form = new CalcForm())
			{
				// AC drops the pending 3 + 4, so Return afterwards still shows 0, but the memory
				// holds 5.
				form.Do("5 Others|Mem|M+ 3 Up 4 Others|AC");
				Assert.Equal("0", form.Display);
				Assert.False(form.Lit("arith"));
				Assert.True(form.Lit("MemoryArea"));
				form.Do("Return");
				Assert.Equal("0", form.Display);
				form.Do("Others|Mem|MR");
				Assert.Equal("5", form.Display);
			}
		}

		[Fact]
		public void ConstantsSwapAndDegreesMinutesSeconds()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Do("Others|Const|e");
				Assert.Equal("2.71828182845904", form.Display);
				form.Do("Others|Const|PI");
				Assert.Equal("3.14159265358979", form.Display);

				// After the swap the display shows 7, and Return computes 3 - 7 = -4.
				form.Do("7 Down 3 Others|x<->y");
				Assert.Equal("7", form.Display);
				form.Do("Return");
				Assert.Equal("-4", form.Display);

				// 12.5 hours or degrees is 12 plus 0.5 × 60 minutes, which shows as 12:30:00.
				form.Do("12#5 Others|D:M:S");
				Assert.Equal("12:30:00", form.Display);
			}
		}

		[Fact]
		public void CutCopyAndPasteUseTheClipboard()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Do("123 Others|Edit|Copy");
				Assert.Equal("123", Clipboard.GetText());
				// Cut copies the entry to the clipboard and then resets the display to 0.
				form.Do("\b45 Others|Edit|Cut");
				Assert.Equal("45", Clipboard.GetText());
				Assert.Equal("0", form.Display);

				Clipboard.SetText("-2.5");
				form.Do("Others|Edit|Paste");
				Assert.Equal("-2.5", form.Display);

				// A pasted run of 30 nines cannot be held, so the paste shows the error.
				Clipboard.SetText(new string('9', 30));
				form.Do("Others|Edit|Paste");
				Assert.Equal("Error! ", form.Display);
			}
		}

		[Fact]
		public void QuitSavesSettingsAndCloses()
		{
			using (CalcForm form = new CalcForm())
			{
				form.Show();
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CalcForm.SettingsKey))
				{
					// The value is deleted first so that only Quit can write it back as 1.
					key.DeleteValue("KeyPanelMode");
				}
				form.Choose("Others", "Quit (ver0.6.2)");
				Assert.True(form.IsDisposed);
			}
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(CalcForm.SettingsKey))
			{
				Assert.Equal(1, key.GetValue("KeyPanelMode"));
			}
		}
	}
}
