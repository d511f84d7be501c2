using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FunctionCalculator.Tests
{
	/// <summary>
	/// The real form, driven through its own event paths; what Draw shows is read back from it.
	/// </summary>
	internal class CalcForm : FunctionCalculatorForm
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		public const string SettingsKey = "Software\\FennoRio\\OneHandCalc";

		/// <summary>
		/// Runs steps split by spaces: a menu path such as "Functions|Trigo|sin", a key name such as
		/// Up or Return, else keys to type.
		/// </summary>
		public void Do(string steps)
		{
			Keys key;
			foreach (string step in steps.Split(' '))
			{
				if (step.Contains("|")) Choose(step.Split('|'));
				else if (step.Length > 1 && char.IsLetter(step[0]) && Enum.TryParse(step, out key)) Press(key);
				else Type(step);
			}
		}

		/// <summary>
		/// Types keys as KeyPress events, each followed by its KeyUp. '\b' is Backspace.
		/// </summary>
		void Type(string keys)
		{
			foreach (char c in keys)
			{
				OnKeyPress(new KeyPressEventArgs(c));
				OnKeyUp(new KeyEventArgs(Keys.None));
			}
		}

		void Press(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
			OnKeyUp(new KeyEventArgs(key));
		}

		/// <summary>
		/// A 32bpp copy of a built-in skin image embedded in the program.
		/// </summary>
		public static Bitmap BuiltIn(string name)
		{
			return new Bitmap(new Bitmap(typeof(FunctionCalculatorForm).Assembly.GetManifestResourceStream("FunctionCalculator." + name)));
		}

		static int AreaIndex(string area)
		{
			return (int)Enum.Parse(typeof(FunctionCalculatorForm).GetNestedType("panelArea", BindingFlags.NonPublic), area);
		}

		/// <summary>
		/// Clicks the middle of each panelArea named, found in the built-in mask and scaled to the
		/// form the way MouseDown scales back.
		/// </summary>
		public void ClickArea(params string[] areas)
		{
			using (Bitmap mask = BuiltIn("panelColor.gif"))
			{
				int[] legend = Enumerable.Range(0, mask.Width).Select(i => mask.GetPixel(i, mask.Height - 1).ToArgb() & 0xFFFFFF)
					.Where(c => c != 0 && c != 0xFFFFFF).Distinct().ToArray();
				foreach (string area in areas)
				{
					long sx = 0, sy = 0, n = 0;
					for (int y = 0; y < mask.Height - 1; y++)
						for (int x = 0; x < mask.Width; x++)
							if ((mask.GetPixel(x, y).ToArgb() & 0xFFFFFF) == legend[AreaIndex(area)]) { sx += x; sy += y; n++; }
					MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, (int)(sx / n) * Width / mask.Width, (int)(sy / n) * Height / mask.Height, 0);
					OnMouseDown(e);
					OnMouseUp(e);
				}
			}
		}

		/// <summary>
		/// Clicks the menu item reached by following the texts from the menu bar.
		/// </summary>
		public void Choose(params string[] path)
		{
			Item(path).PerformClick();
		}

		public MenuItem Item(params string[] path)
		{
			System.Windows.Forms.Menu parent = Menu;
			MenuItem item = null;
			foreach (string text in path)
			{
				item = parent.MenuItems.Cast<MenuItem>().Single(m => m.Text == text);
				parent = item;
			}
			return item;
		}

		/// <summary>
		/// The texts of the items under a menu path, split by spaces.
		/// </summary>
		public string Texts(params string[] path)
		{
			System.Windows.Forms.Menu menu = path.Length == 0 ? (System.Windows.Forms.Menu)Menu : Item(path);
			return string.Join(" ", menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
		}

		/// <summary>
		/// The text Draw last built from the display, as copied to the clipboard.
		/// </summary>
		public string Display
		{
			get { return (string)Field("clipBoardString"); }
		}

		/// <summary>
		/// The pixels Draw left in the indicator cell of an area (arith, ConstArea, angle, MemoryArea).
		/// </summary>
		public int[] Indicator(string area)
		{
			Point p = ((Point[])Field("drawAreaPoint"))[AreaIndex(area)];
			Bitmap off = (Bitmap)Field("offImg");
			Bitmap num2 = (Bitmap)Field("num2Image");
			int h = (int)Field("num2Height");
			return Enumerable.Range(0, num2.Width * h).Select(i => off.GetPixel(p.X + i % num2.Width, p.Y + i / num2.Width).ToArgb()).ToArray();
		}

		/// <summary>
		/// True when something is drawn in the indicator cell, which the built-in panel leaves one colour.
		/// </summary>
		public bool Lit(string area)
		{
			return Indicator(area).Distinct().Count() > 1;
		}

		public object Field(string name)
		{
			return typeof(FunctionCalculatorForm).GetField(name, Private).GetValue(this);
		}
	}
}
