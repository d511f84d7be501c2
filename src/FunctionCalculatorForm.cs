/*
 * A one-form calculator whose face, digits and indicators are all drawn from skin bitmaps, taken
 * either from embedded resources or from a skin subfolder beside the assembly. At construction it
 * lists the valid skin folders, reads the saved skin choice from the registry, builds the menus,
 * hooks key and mouse events and loads the images, deriving key areas and draw positions from a
 * colour-coded mask image. Mouse hits (found by the mask colour under the pointer), key events and
 * menu clicks feed KeyPressFunction for digit entry, ArithmeticOperandFunction for two-operand
 * operations and OperandFunction_Click for one-operand functions. These share the registers x, y
 * and dispTerm and the flags nowArithOp, constCalcFlag, flgArithChk and flgPushed, and most
 * handlers end with Draw, which paints an off-screen bitmap and stretches it onto the form.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace FunctionCalculator
{
	internal class FunctionCalculatorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shown in the text of the Quit menu item built by SetOtherMenus.
        /// </summary>
        private System.Version calcVersion = new System.Version(0, 6, 2);

		/// <summary>
		/// Column numbers on row 0 of the num1 strip for the glyphs 0 to F; writeSegment indexes
		/// num1PosX with them, and digits 0 to 9 use their own value as the column.
		/// </summary>
		private enum num1Pos  //パネルスキンのコード番号
		{
			seg0, seg1, seg2, seg3, seg4, seg5, seg6, seg7, seg8, seg9, segA, segB, segC, segD, segE, segF
		};
		/// <summary>
		/// Row numbers in the num2 strip, which GetNumPos splits into 19 rows. The first ten rows
		/// follow the order of arithmeticOp, so Draw can index num2PosY with (int)nowArithOp
		/// directly.
		/// </summary>
		private enum num2Pos  //パネルスキンのコード番号
		{
			add, sub, mul, div, pow, xPy, xCy, and, or, xor, ConstIndicator, deg, rad, grad, bin, oct, dec, hex, MemoryIndicator
		};
		/// <summary>
		/// Column numbers on row 1 of the num1 strip for the non-digit display characters.
		/// </summary>
		private enum num1SignPos  //パネルスキンのコード番号
		{
			segBlank, segPeriod, segComma, segNeg, segColon
		};
		/// <summary>
		/// Index into panelColor and drawAreaPoint, whose 23 slots run from pad1 to MemoryArea. A
		/// skin's mask must put its colour swatches in the bottom row in this same order, because
		/// GetAreaColor numbers the colours by where they first appear.
		/// </summary>
		private enum panelArea  //パネルスキンのコード番号
		{
			pad1, pad2, pad3, pad4, pad5, pad6, pad7, pad8, pad9, pad0, period, sign, enterBtn,
			arrowUp, arrowDown, arrowRight, arrowLeft, clrBtn, disp, arith, ConstArea, angle, MemoryArea
		};

		/// <summary>
		/// Left edge of each of the 16 glyph columns in num1Image, filled by GetNumPos.
		/// </summary>
		private int[] num1PosX = new int[16];
		/// <summary>
		/// Top edge of each of the three rows in num1Image: digits, sign characters and the error
		/// image.
		/// </summary>
		private int[] num1PosY = new int[3];
		private int num1Width;
		private int num1Height;
		/// <summary>
		/// Colour key taken from num1Image's top-left pixel, so that pixels of that colour are left
		/// out when glyphs are drawn over the panel.
		/// </summary>
		private System.Drawing.Imaging.ImageAttributes num1Color = new ImageAttributes();

		/// <summary>
		/// Top edge of each of the 19 indicator rows in num2Image.
		/// </summary>
		private int[] num2PosY = new int[19];
		private int num2Height;
		private System.Drawing.Imaging.ImageAttributes num2Color = new ImageAttributes();

		/// <summary>
		/// x is the number being typed and y the left operand, result or constant; calcTerm is a
		/// struct, so assigning one term to another copies it and the two then change
		/// independently.
		/// </summary>
		private calcTerm x, y;	//演算対象の項
		private decimal memoryReg;	//メモリ
		/// <summary>
		/// dispTerm is the term Draw shows and the one ArithmeticOperandFunction and the unary
		/// functions read and write.
		/// </summary>
		private calcTerm dispTerm;  //表示中の数値
		/// <summary>
		/// Blocks a second decimal point in the number being typed; it is cleared whenever x is
		/// reset.
		/// </summary>
		bool pushedPeriod = false;	//小数点キー入力済ラグ

		//エリア検知と演算子
		private enum arithmeticOp
		{
			/// <summary>
			/// The order of the first ten members must match num2Pos, because Draw uses the
			/// member's number as the indicator row. percent is turned into none before it is
			/// stored, so nowArithOp is never percent.
			/// </summary>
			add, sub, mul, div, pow, permutation, combination, and, or, xor, percent, none
		};
		arithmeticOp nowArithOp = arithmeticOp.none;	//現在の演算子
		/// <summary>
		/// Constant-calculation mode: y holds a fixed operand and each Enter applies the pending
		/// operator to the newly entered value and that constant.
		/// </summary>
		bool constCalcFlag = false;
		/// <summary>
		/// The text last shown on the display, without a trailing period; Cut and Copy put it on
		/// the clipboard.
		/// </summary>
		string clipBoardString = "";

		/// <summary>
		/// One menu item per skin folder, kept so their check marks can be updated when the skin
		/// changes.
		/// </summary>
		private MenuItem[] panelMenuItem;
		/// <summary>
		/// Names, not full paths, of the subfolders that hold a complete skin.
		/// </summary>
		private string[] skinDirectory;

		private enum angle
		{
			degree, radian, gradian
		};
		private enum radix
		{
			real, bin, oct, dec, hex
		};

		/// <summary>
		/// Off-screen image the size of the panel; Draw composes everything here before stretching
		/// it onto the form, and LoadSkinImages recreates it when the panel size may change.
		/// </summary>
		private Image offImg;
		/// <summary>
		/// Set while a key or mouse button is held and cleared on release, so auto-repeat or a held
		/// button does not repeat a digit or operator.
		/// </summary>
		bool flgPushed = false;		//キーが押されたことを示す
		/// <summary>
		/// False while a shortcut menu is open; KeyDown ignores the operator keys until
		/// HideShortcutMenu sets it back.
		/// </summary>
		bool flgHideContextmenu = true;	//コンテキストメニューが非表示であることを示す
		/// <summary>
		/// True once a new operand has been entered or produced since the last operator.
		/// ArithmeticOperandFunction only computes when it is set (or in constant mode), and
		/// pressing an operator again without it toggles constant mode instead.
		/// </summary>
		bool flgArithChk = false;	//演算・関数処理の有無をチェックする
		/// <summary>
		/// When set, Draw shows dispTerm as degrees:minutes:seconds; most handlers clear it at
		/// their start.
		/// </summary>
		bool flgDMSChk = false;

		private Bitmap panelImage;
		private Bitmap colorImage;
		private Bitmap num1Image;
		private Bitmap num2Image;

		angle nowAngle = angle.degree;
		radix nowRadix = radix.real;

		Graphics panelGraphics, colorGraphics;

		private MenuItem functionsMenu = new MenuItem();
		private MenuItem othersMenu = new MenuItem();
		private MenuItem degMenuItem = new MenuItem();
		private MenuItem radMenuItem = new MenuItem();
		private MenuItem gradMenuItem = new MenuItem();
		private MenuItem realMenuItem = new MenuItem();
		private MenuItem binMenuItem = new MenuItem();
		private MenuItem octMenuItem = new MenuItem();
		private MenuItem decMenuItem = new MenuItem();
		private MenuItem hexMenuItem = new MenuItem();
		private MenuItem defaultSkinMenuItem = new MenuItem();

		/// <summary>
		/// RGB values of the key areas, read from the mask's bottom row and indexed by panelArea.
		/// </summary>
		int[] panelColor = new int[23];
		/// <summary>
		/// For each key area, the first pixel of its colour in the mask, scanning row by row; used
		/// as the draw origin for display and indicators.
		/// </summary>
		Point[] drawAreaPoint = new Point[23];
		/// <summary>
		/// Folder that holds the running assembly; skin folders are looked for directly under it.
		/// </summary>
		string currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
		string currentSkinDirectory = "";
		/// <summary>
		/// File extensions tried, in this order, for each skin image.
		/// </summary>
		string[] fileType = { ".bmp", ".png", ".gif" };

		/// <summary>
		/// True when the built-in default skin is selected; stored in the registry as 1 and used to
		/// decide which Skin menu item is checked.
		/// </summary>
		bool panelMode;

		/// <summary>
		/// Drawing surface over offImg, replaced each time LoadSkinImages runs.
		/// </summary>
		Graphics g;

		Pen pen;
		
        /// <summary>
        /// The order matters: skinDirectory must exist before InitFunctions builds the Skin menu
        /// from it, and InitFunctions reads currentSkinDirectory from the registry before
        /// LoadSkinImages uses it.
        /// </summary>
        public FunctionCalculatorForm()
        {
            this.Text = "片手間電卓";
			MinimizeBox = false;
			// A missing or unreadable icon resource only shows a message; the form still starts.
			try
			{
				Icon = new Icon(
					System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
					"FunctionCalculator.funcCalc.ico")
					); 
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.ToString(), "アイコン読み込みエラー");
			}

			skinDirectory = GetSkinDirectory();
			InitFunctions();
			LoadSkinImages(currentSkinDirectory);
			panelGraphics = Graphics.FromImage(panelImage);
			colorGraphics = Graphics.FromImage(colorImage);
			pen = new Pen(Color.Blue);
        }

		/// <summary>
		/// Tries panel.bmp, then .png, then .gif in the given folder and returns the first one that
		/// exists and decodes. A file that exists but fails to load shows a message and the next
		/// extension is tried; null comes back when none loads.
		/// </summary>
		private Bitmap LoadImage(string directoryName, string fileName)
		{
			Bitmap img = null;
			for (int i = 0; i < fileType.Length; i++)
			{
				if (File.Exists(directoryName + Path.DirectorySeparatorChar + fileName + fileType[i]))
				{
					try
					{
						img = new Bitmap(directoryName + Path.DirectorySeparatorChar + fileName + fileType[i]);
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(directoryName + "に" + fileName + fileType[i] + "が存在しません。", ex.Message);
						continue;
					}
					break;
				}
			}
			return img;
		}

		/// <summary>
		/// Returns true only when a named skin folder yields all four images. An empty name, or any
		/// image missing from the named folder, loads the embedded images instead and returns
		/// false. Either way offImg and g are rebuilt at the size of the new panel image.
		/// </summary>
		private bool LoadSkinImages(string skinDirectory)
		{
			bool flgRet = true;

			//パネル表示する画像の読み込み
			if (skinDirectory == "")
			{
				try
				{
					panelImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FunctionCalculator.calcPanel.gif"));
					colorImage = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FunctionCalculator.panelColor.gif"));
					num1Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FunctionCalculator.num1.gif"));
					num2Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FunctionCalculator.num2.gif"));
				}
				catch (Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString(), "画像読み込みエラー");
				}
				// Works out key areas, glyph grid and transparent colours from the images just
				// loaded.
				GetImageInfo();
				flgRet = false;
			}
			//色付きパネルモード
			//パネル指定ディレクトリにある画像(panel, mask, num1, num2)を読み込む。
			else
			{
				panelImage = LoadImage(currentDirectory + Path.DirectorySeparatorChar + skinDirectory, "panel");
				colorImage = LoadImage(currentDirectory + Path.DirectorySeparatorChar + skinDirectory, "mask");
				num1Image = LoadImage(currentDirectory + Path.DirectorySeparatorChar + skinDirectory, "num1");
				num2Image = LoadImage(currentDirectory + Path.DirectorySeparatorChar + skinDirectory, "num2");

				//読み込みが正常にできたらパネルに画像情報を格納して
				//失敗したら、通常モードにする。
				if (panelImage != null && colorImage != null && num1Image != null && num2Image != null)
				{
					GetImageInfo();
					flgRet = true;
				}
				else
				{
					// The recursive call with an empty name loads the embedded set and already
					// rebuilds offImg; the code below then rebuilds it once more at the same size.
					LoadSkinImages("");
					flgRet = false;
				}
			}
			// The old drawing surface and buffer are released before new ones are made at the new
			// panel size.
			if (g != null) g.Dispose();
			if (offImg != null) offImg.Dispose();
			offImg = new Bitmap(panelImage.Width, panelImage.Height);
			g = Graphics.FromImage(offImg);

			return flgRet;
		}

		/// <summary>
		/// GetAreaColor must run before GetDrawArea, because the area scan looks up pixels in the
		/// panelColor table that GetAreaColor fills.
		/// </summary>
		private void GetImageInfo()
		{
			// Loaded images may be indexed (GIF); 32bpp copies can be drawn on and keep the colour key.
			panelImage = new Bitmap(panelImage);
			colorImage = new Bitmap(colorImage);
			num1Image = new Bitmap(num1Image);
			num2Image = new Bitmap(num2Image);
			GetAreaColor();
			GetDrawArea();
			GetNumPos();
			GetNumTransColor();
		}

		/// <summary>
		/// Keeps only the last path segment of each accepted subfolder, so a folder ending in
		/// "\blue" becomes the menu text "blue", which LoadSkinImages later joins back onto
		/// currentDirectory.
		/// </summary>
		private string[] GetSkinDirectory()
		{
			string[] dirName = Directory.GetDirectories(currentDirectory);
			ArrayList skinDirs = new ArrayList();
			foreach (string s in dirName)
			{
				if (CheckSkinDirectory(s))
				{
					skinDirs.Add(s.Substring(s.LastIndexOf(Path.DirectorySeparatorChar) + 1));
				}
			}
			return (string[])skinDirs.ToArray(typeof(string));
		}

		/// <summary>
		/// Each loop leaves i equal to fileType.Length only when no extension matched, so the
		/// result is true only if panel, mask, num1 and num2 each exist with at least one listed
		/// extension.
		/// </summary>
		private bool CheckSkinDirectory(string directoryName)
		{
			bool flgRet = true;
			int i;

			for (i = 0; i < fileType.Length; i++)
			{
				if (File.Exists(directoryName + Path.DirectorySeparatorChar + "panel" + fileType[i])) break;
			}
			if (i == fileType.Length) flgRet = false;

			for (i = 0; i < fileType.Length; i++)
			{
				if (File.Exists(directoryName + Path.DirectorySeparatorChar + "mask" + fileType[i])) break;
			}
			if (i == fileType.Length) flgRet = false;

			for (i = 0; i < fileType.Length; i++)
			{
				if (File.Exists(directoryName + Path.DirectorySeparatorChar + "num1" + fileType[i])) break;
			}
			if (i == fileType.Length) flgRet = false;

			for (i = 0; i < fileType.Length; i++)
			{
				if (File.Exists(directoryName + Path.DirectorySeparatorChar + "num2" + fileType[i])) break;
			}
			if (i == fileType.Length) flgRet = false;

			return flgRet;
		}

		/// <summary>
		/// Walks the bottom pixel row of the mask from left to right, skipping black and white, and
		/// records each new colour in order of first appearance, up to the 23 slots of panelColor.
		/// That order gives each colour its panelArea meaning.
		/// </summary>
		private void GetAreaColor()
		{
			//colorImageの画素情報の中から使われている色を抽出する。（デフォルト２３色）
			int i, j, k;

			int fcolor;
			j = 0;
			k = 0;
			for (i = 0; i < colorImage.Width; i++)
			{
				// Masking with 0xFFFFFF drops the alpha byte, so colours compare by RGB only.
				fcolor = colorImage.GetPixel(i, colorImage.Height - 1).ToArgb() & 0xFFFFFF;
				if (fcolor != 0 && fcolor != 0xFFFFFF)
				{
					for (j = 0; j < k; j++)
					{
						if (fcolor == panelColor[j]) break;
					}
					if (j == k)
					{
						panelColor[k] = fcolor;
						k++;
					}
				}
				if (k >= panelColor.Length) break;
			}
		}

		/// <summary>
		/// Scans every row except the bottom legend row, row by row and left to right. The first
		/// pixel of each registered panel colour becomes that area's draw origin; regColor holds
		/// colours already placed, so later pixels of the same colour are skipped. The scan stops
		/// once drawAreaPoint's 23 entries are filled.
		/// </summary>
		private unsafe void GetDrawArea()
		{
			//colorImageの画素情報から描画エリアを決めるためのXY座標を取得する
			int i, j;
			int tcolor;

			int k = 0;
			int l = 0;

			int p;
			int* pix;
			int[] regColor = new int[drawAreaPoint.Length];
			// Locking as 32 bits per pixel lets each pixel be read as one int, and the index j *
			// Width + i treats each row as Width ints.
			BitmapData colorImageData = colorImage.LockBits(new Rectangle(0, 0, colorImage.Width, colorImage.Height),ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
			pix = (int*)colorImageData.Scan0.ToPointer();
			for (j = 0; j < colorImage.Height-1; j++)
			{
				for (i = 0; i < colorImage.Width; i++)
				{
					p = j * colorImage.Width + i;
					tcolor = pix[p] & 0xFFFFFF;
					if (tcolor != 0xFFFFFF && tcolor != 0)
					{
						for (k = 0; k < l; k++)
						{
							if (regColor[k] == tcolor) break;
						}
						if (k == l)
						{
							// p is reused here as the panel index; it is set again from j and i
							// before the next pixel is read.
							for (p = 0; p <= (int)panelArea.MemoryArea; p++)
							{
								if (panelColor[p] == tcolor)
								{
									drawAreaPoint[p] = new Point(i, j);
									regColor[l] = tcolor;
									l++;
								}
							}
						}
					}
					if (l >= drawAreaPoint.Length) break;
				}
				if (l >= drawAreaPoint.Length)
				{
					break;
				}
			}
			// The bits must be unlocked before colorImage is used again, for example by GetPixel
			// in the mouse handler.
			colorImage.UnlockBits(colorImageData);
		}

		/// <summary>
		/// Splits num1Image into a 16-column by 3-row grid and num2Image into 19 rows. Edges use
		/// integer arithmetic on the full size, so a 170-pixel-wide num1 gives cells 10 pixels wide
		/// but column 15 starts at 170*15/16 = 159.
		/// </summary>
		private void GetNumPos()
		{
			//数値画像から表示する数字のXY座標を取得する
			int i;

			i = num1PosX.Length;
			num1Width = num1Image.Width / i;
			for (int j = 0; j < i; j++)
			{
				num1PosX[j] = num1Image.Width * j / i;
			}
			i = num1PosY.Length;
			num1Height = num1Image.Height / i;
			for (int j = 0; j < i; j++)
			{
				num1PosY[j] = num1Image.Height * j / i;
			}
			i = num2PosY.Length;
			num2Height =  num2Image.Height / i;
			for (int j = 0; j < i; j++)
			{
				num2PosY[j] = num2Image.Height * j / i;
			}
		}

		/// <summary>
		/// The top-left pixel of each strip names its background colour; SetColorKey with the same
		/// low and high value makes exactly that colour transparent when the strip is drawn.
		/// </summary>
		private void GetNumTransColor()
		{
			//透過色を数値画像の左上の画素と同じ色にする。
			Color tColor = num1Image.GetPixel(0, 0);
			num1Color.SetColorKey(tColor, tColor);
			tColor = num2Image.GetPixel(0, 0);
			num2Color.SetColorKey(tColor, tColor);
		}

		/// <summary>
		/// Opens, or creates, the settings key; a missing mode value counts as 1 (default skin) and
		/// a missing folder as empty. Any error shows a message and falls back to the same
		/// defaults.
		/// </summary>
		private void GetSetting()
		{
			//レジストリからの情報取得
			int i = 0;
			try
			{
				RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\FennoRio\\OneHandCalc");
				i = (int)rKey.GetValue("KeyPanelMode", 1);
				currentSkinDirectory = (string)rKey.GetValue("KeyPanelDirectory", "");
				rKey.Close();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("LoadSkin" + ex.Message);
				i = 1;
				currentSkinDirectory = "";
			}
			panelMode = ((i == 1) ? true : false);
		}

		/// <summary>
		/// Stores the skin mode as a DWORD 1 or 0 and the skin folder name as a string under the
		/// same key GetSetting reads.
		/// </summary>
		private void SetSetting()
		{
			//レジストリへの情報保存
			try
			{
				RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\FennoRio\\OneHandCalc");
				rKey.SetValue("KeyPanelMode", (panelMode ? 1 : 0), RegistryValueKind.DWord);
				rKey.SetValue("KeyPanelDirectory", currentSkinDirectory, RegistryValueKind.String);
				rKey.Close();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Writes p as a DWORD to the value Status22 under a fixed key in the current user's hive.
		/// Draw calls it with 7 after every repaint, and each failure shows a message box.
		/// </summary>
		private void SetInputStatus(int p)
		{
			try
			{
				RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Sharp\\PhoneStatus");
				rKey.SetValue("Status22", p, RegistryValueKind.DWord);
				rKey.Close();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}


		/// <summary>
		/// GetSetting fills panelMode and currentSkinDirectory, and SetSetting writes them straight
		/// back so the key holds both values. The menus start in Real mode, and the memory and
		/// angle unit are reset here rather than in InitReg, so AC leaves them alone.
		/// </summary>
		private void InitFunctions()
		{
			panelMode = false;
			GetSetting();
			SetSetting();
			//初期化処理
			SetMainMenus(true);
			this.KeyUp += new KeyEventHandler(this.FunctionCalculatorForm_KeyUp);
			this.KeyDown += new KeyEventHandler(this.FunctionCalculatorForm_KeyDown);
			this.KeyPress += new KeyPressEventHandler(this.FunctionCalculatorForm_KeyPress);
			this.MouseDown += new MouseEventHandler(this.FunctionCalculatorForm_MouseDown);
			this.MouseUp += new MouseEventHandler(this.FunctionCalculatorForm_MouseUp);
			InitReg();  //レジスタの初期化
			memoryReg = 0;
			nowAngle = angle.degree;
		}

		/// <summary>
		/// Builds a new Functions menu for Real or integer bases and a new Others menu, then
		/// replaces the form's whole main menu; check marks not derived from nowAngle or panelMode
		/// come back at their defaults.
		/// </summary>
		private void SetMainMenus(bool flgFunction)
		{
			//メニューの設定
			if (flgFunction)
			{
				SetRealFunctionsMenus();
			}
			else
			{
				SetIntFunctionsMenus();
			}
			SetOtherMenus();
			Menu = new MainMenu(new MenuItem[] { functionsMenu, othersMenu });
		}

		/// <summary>
		/// Every item goes to OperandFunction_Click, which picks the action by the item's Text, so
		/// each label here must match a case there.
		/// </summary>
		private void SetRealFunctionsMenus()
		{
			//Realモード用のサブメニューの定義
			MenuItem hypMenu = new MenuItem();
			hypMenu.Text = "hyp";
			hypMenu.MenuItems.Add(CreateMenuItem("sinh", new EventHandler(this.OperandFunction_Click)));
			hypMenu.MenuItems.Add(CreateMenuItem("cosh", new EventHandler(this.OperandFunction_Click)));
			hypMenu.MenuItems.Add(CreateMenuItem("tanh", new EventHandler(this.OperandFunction_Click)));
			hypMenu.MenuItems.Add(CreateMenuItem("asinh", new EventHandler(this.OperandFunction_Click)));
			hypMenu.MenuItems.Add(CreateMenuItem("acosh", new EventHandler(this.OperandFunction_Click)));
			hypMenu.MenuItems.Add(CreateMenuItem("atanh", new EventHandler(this.OperandFunction_Click)));

			MenuItem trigoMenu = new MenuItem();
			trigoMenu.Text = "Trigo";
			trigoMenu.MenuItems.Add(CreateMenuItem("sin", new EventHandler(this.OperandFunction_Click)));
			trigoMenu.MenuItems.Add(CreateMenuItem("cos", new EventHandler(this.OperandFunction_Click)));
			trigoMenu.MenuItems.Add(CreateMenuItem("tan", new EventHandler(this.OperandFunction_Click)));
			trigoMenu.MenuItems.Add(CreateMenuItem("asin", new EventHandler(this.OperandFunction_Click)));
			trigoMenu.MenuItems.Add(CreateMenuItem("acos", new EventHandler(this.OperandFunction_Click)));
			trigoMenu.MenuItems.Add(CreateMenuItem("atan", new EventHandler(this.OperandFunction_Click)));
			trigoMenu.MenuItems.Add(hypMenu);

			MenuItem expLogMenu = new MenuItem();
			expLogMenu.Text = "Exp&Log";
			expLogMenu.MenuItems.Add(CreateMenuItem("10^x", new EventHandler(this.OperandFunction_Click)));
			expLogMenu.MenuItems.Add(CreateMenuItem("exp", new EventHandler(this.OperandFunction_Click)));
			expLogMenu.MenuItems.Add(CreateMenuItem("log10", new EventHandler(this.OperandFunction_Click)));
			expLogMenu.MenuItems.Add(CreateMenuItem("ln", new EventHandler(this.OperandFunction_Click)));

			MenuItem realIntMenu = new MenuItem();
			realIntMenu.Text = "Integer";
			realIntMenu.MenuItems.Add(CreateMenuItem("Round", new EventHandler(this.OperandFunction_Click)));
			realIntMenu.MenuItems.Add(CreateMenuItem("x!", new EventHandler(this.OperandFunction_Click)));
			realIntMenu.MenuItems.Add(CreateMenuItem("xPy", new EventHandler(this.OperandFunction_Click)));
			realIntMenu.MenuItems.Add(CreateMenuItem("xCy", new EventHandler(this.OperandFunction_Click)));

			functionsMenu = new MenuItem();
			functionsMenu.Text = "Functions";
			functionsMenu.MenuItems.Add(CreateMenuItem("%", new EventHandler(this.OperandFunction_Click)));
			functionsMenu.MenuItems.Add(CreateMenuItem("1/x", new EventHandler(this.OperandFunction_Click)));
			functionsMenu.MenuItems.Add(CreateMenuItem("x^2", new EventHandler(this.OperandFunction_Click)));
			functionsMenu.MenuItems.Add(CreateMenuItem("sqrt", new EventHandler(this.OperandFunction_Click)));
			functionsMenu.MenuItems.Add(CreateMenuItem("x^y", new EventHandler(this.OperandFunction_Click)));
			functionsMenu.MenuItems.Add(trigoMenu);
			functionsMenu.MenuItems.Add(expLogMenu);
			functionsMenu.MenuItems.Add(realIntMenu);
		}
		/// <summary>
		/// Integer bases get the logic operators, and Hex also gets A to F items. nowRadix must
		/// already be hex when this runs, or the letters are left out.
		/// </summary>
		private void SetIntFunctionsMenus()
		{
			//Intモード用のサブメニューの定義
			MenuItem boolMenu = new MenuItem();
			boolMenu.Text = "Logic";
			boolMenu.MenuItems.Add(CreateMenuItem("And", new EventHandler(this.OperandFunction_Click)));
			boolMenu.MenuItems.Add(CreateMenuItem("Or", new EventHandler(this.OperandFunction_Click)));
			boolMenu.MenuItems.Add(CreateMenuItem("Xor", new EventHandler(this.OperandFunction_Click)));

			MenuItem realIntMenu = new MenuItem();
			realIntMenu.Text = "Integer";
			realIntMenu.MenuItems.Add(CreateMenuItem("Round", new EventHandler(this.OperandFunction_Click)));
			realIntMenu.MenuItems.Add(CreateMenuItem("x!", new EventHandler(this.OperandFunction_Click)));
			realIntMenu.MenuItems.Add(CreateMenuItem("xPy", new EventHandler(this.OperandFunction_Click)));
			realIntMenu.MenuItems.Add(CreateMenuItem("xCy", new EventHandler(this.OperandFunction_Click)));

			functionsMenu = new MenuItem();
			functionsMenu.Text = "Functions";
			functionsMenu.MenuItems.Add(CreateMenuItem("x^2", new EventHandler(this.OperandFunction_Click)));
			functionsMenu.MenuItems.Add(boolMenu);
			functionsMenu.MenuItems.Add(realIntMenu);

			if (nowRadix == radix.hex)
			{
				functionsMenu.MenuItems.Add(CreateMenuItem("A", new EventHandler(this.HexFunction_Click)));
				functionsMenu.MenuItems.Add(CreateMenuItem("B", new EventHandler(this.HexFunction_Click)));
				functionsMenu.MenuItems.Add(CreateMenuItem("C", new EventHandler(this.HexFunction_Click)));
				functionsMenu.MenuItems.Add(CreateMenuItem("D", new EventHandler(this.HexFunction_Click)));
				functionsMenu.MenuItems.Add(CreateMenuItem("E", new EventHandler(this.HexFunction_Click)));
				functionsMenu.MenuItems.Add(CreateMenuItem("F", new EventHandler(this.HexFunction_Click)));
			}
		}

		/// <summary>
		/// Builds the memory, angle, radix, constant, skin and edit submenus under Others. Angle
		/// check marks follow nowAngle, while the radix marks always start on Real, so a caller
		/// switching base sets them again afterwards.
		/// </summary>
		private void SetOtherMenus()
		{
			//サブメニューの定義
			MenuItem memMenu = new MenuItem();
			memMenu.Text = "Mem";
			memMenu.MenuItems.Add(CreateMenuItem("MR", new EventHandler(this.OtherFunction_Click)));
			memMenu.MenuItems.Add(CreateMenuItem("M+", new EventHandler(this.OtherFunction_Click)));
			memMenu.MenuItems.Add(CreateMenuItem("M-", new EventHandler(this.OtherFunction_Click)));
			memMenu.MenuItems.Add(CreateMenuItem("MC", new EventHandler(this.OtherFunction_Click)));

			//Angleメニューの作成
			//Angleチェックマークは現在の角度単位(nowAngle)に合わせる
			degMenuItem = CreateMenuItem("Deg", new EventHandler(this.OtherFunction_Click));
			degMenuItem.Checked = (nowAngle == angle.degree);
			radMenuItem = CreateMenuItem("Rad", new EventHandler(this.OtherFunction_Click));
			radMenuItem.Checked = (nowAngle == angle.radian);
			gradMenuItem = CreateMenuItem("Grad", new EventHandler(this.OtherFunction_Click));
			gradMenuItem.Checked = (nowAngle == angle.gradian);

			MenuItem angleMenu = new MenuItem();
			angleMenu.Text = "Angle";
			angleMenu.MenuItems.Add(degMenuItem);
			angleMenu.MenuItems.Add(radMenuItem);
			angleMenu.MenuItems.Add(gradMenuItem);

			//Radixメニューの作成
			//Radixチェックマークは初期値をRealにしておく（Real以外全部false）
			realMenuItem = CreateMenuItem("Real", new EventHandler(this.OtherFunction_Click));
			realMenuItem.Checked = true;
			binMenuItem = CreateMenuItem("Bin", new EventHandler(this.OtherFunction_Click));
			binMenuItem.Checked = false;
			octMenuItem = CreateMenuItem("Oct", new EventHandler(this.OtherFunction_Click));
			octMenuItem.Checked = false;
			decMenuItem = CreateMenuItem("Dec", new EventHandler(this.OtherFunction_Click));
			decMenuItem.Checked = false;
			hexMenuItem = CreateMenuItem("Hex", new EventHandler(this.OtherFunction_Click));
			hexMenuItem.Checked = false;

			MenuItem radixMenu = new MenuItem();
			radixMenu.Text = "Radix";
			radixMenu.MenuItems.Add(realMenuItem);
			radixMenu.MenuItems.Add(binMenuItem);
			radixMenu.MenuItems.Add(octMenuItem);
			radixMenu.MenuItems.Add(decMenuItem);
			radixMenu.MenuItems.Add(hexMenuItem);

			//Constメニューの作成
			MenuItem constMenu = new MenuItem();
			constMenu.Text = "Const";
			constMenu.MenuItems.Add(CreateMenuItem("e", new EventHandler(this.OtherFunction_Click)));
			constMenu.MenuItems.Add(CreateMenuItem("PI", new EventHandler(this.OtherFunction_Click)));

			//Skinメニューの作成
			defaultSkinMenuItem = CreateMenuItem("Default", new EventHandler(this.ChangeSkinClick));
			MenuItem skinMenu = new MenuItem();
			skinMenu.Text = "Skin";
			skinMenu.MenuItems.Add(defaultSkinMenuItem);
			// One item per skin folder; its Text is the folder name that ChangeSkinClick passes to
			// LoadSkinImages.
			panelMenuItem = new MenuItem[skinDirectory.Length];
			//フォルダ名をMenuItemに変換して作成
			for (int i = 0; i < skinDirectory.Length; i++)
			{
				panelMenuItem[i] = CreateMenuItem(skinDirectory[i], new EventHandler(this.ChangeSkinClick));
				skinMenu.MenuItems.Add(panelMenuItem[i]);
			}

			//パネルモードかどうかによってチェック関係を設定
			if (panelMode)
			{
				//パネルモード中はDefaultをチェックして他を外しておく。
				defaultSkinMenuItem.Checked = true;
				for (int i = 0; i < panelMenuItem.Length; i++)
				{
					panelMenuItem[i].Checked = false;
				}
			}
			else
			{
				defaultSkinMenuItem.Checked = false;
				for (int i = 0; i < panelMenuItem.Length; i++)
				{
					for (int j = 0; j < panelMenuItem.Length; j++)
					{
						panelMenuItem[j].Checked = (currentSkinDirectory == panelMenuItem[j].Text) ? true : false;
					}
				}
			}

			//Edit メニューの作成
			MenuItem edtMenu = new MenuItem();
			edtMenu.Text = "Edit";
			edtMenu.MenuItems.Add(CreateMenuItem("Cut", new EventHandler(this.OtherFunction_Click)));
			edtMenu.MenuItems.Add(CreateMenuItem("Copy", new EventHandler(this.OtherFunction_Click)));
			edtMenu.MenuItems.Add(CreateMenuItem("Paste", new EventHandler(this.OtherFunction_Click)));

			// Others メニューの作成
			othersMenu = new MenuItem();
			othersMenu.Text = "Others";
			othersMenu.MenuItems.Add(CreateMenuItem("AC", new EventHandler(this.OtherFunction_Click)));
			othersMenu.MenuItems.Add(memMenu);
			othersMenu.MenuItems.Add(angleMenu);
			othersMenu.MenuItems.Add(radixMenu);
			othersMenu.MenuItems.Add(constMenu);
			othersMenu.MenuItems.Add(CreateMenuItem("x<->y", new EventHandler(this.OtherFunction_Click)));
			othersMenu.MenuItems.Add(CreateMenuItem("D:M:S", new EventHandler(this.OtherFunction_Click)));
			othersMenu.MenuItems.Add(skinMenu);
			othersMenu.MenuItems.Add(edtMenu);
			othersMenu.MenuItems.Add(CreateMenuItem("Quit (ver"+ calcVersion.ToString() +")", new EventHandler(this.OtherFunction_Quit_Click)));
		}

		/// <summary>
		/// Resets the three terms to zero in the current base and clears the pending operator and
		/// constant mode; memoryReg and the angle unit are untouched.
		/// </summary>
		private void InitReg()
		{
			//レジスタの初期化
			x = new calcTerm(0, nowRadix);
			y = new calcTerm(0, nowRadix);
			dispTerm = new calcTerm(0, nowRadix);
			pushedPeriod = false;
			nowArithOp = arithmeticOp.none;
			constCalcFlag = false;
		}

		/// <summary>
		/// Scales the click from form pixels to mask pixels, since Draw stretches the panel over
		/// the whole form: with a form 240 wide and a mask 120 wide, e.X = 100 reads mask column
		/// 50. The colour there is looked up in panelColor, and a colour not found leaves index at
		/// 23, which falls to default.
		/// </summary>
		private void FunctionCalculatorForm_MouseDown(object sender, MouseEventArgs e)
		{
			//マウス押下処理
			int xx = e.X * colorImage.Width / this.Width;
			int yy = e.Y * colorImage.Height / this.Height;
			int areaColor;
			int index;

			areaColor = (colorImage.GetPixel(xx, yy).ToArgb() & 0xFFFFFF);

			// パネルキー処理
			for (index = 0; index <= (int)panelArea.MemoryArea; index++)
			{
				if (areaColor == panelColor[index]) break;
			}
			switch(index)
			{
				// Digit areas, the period area ("#"), the sign area ("*") and the clear area
				// ("BS") send the same strings as the matching keyboard keys. The click position
				// is passed on so a hex menu opens where the user clicked.
				case (int)panelArea.pad0:
					KeyPressFunction("0", e.X, e.Y);
					break;
				case (int)panelArea.pad1:
					KeyPressFunction("1", e.X, e.Y);
					break;
				case (int)panelArea.pad2:
					KeyPressFunction("2", e.X, e.Y);
					break;
				case (int)panelArea.pad3:
					KeyPressFunction("3", e.X, e.Y);
					break;
				case (int)panelArea.pad4:
					KeyPressFunction("4", e.X, e.Y);
					break;
				case (int)panelArea.pad5:
					KeyPressFunction("5", e.X, e.Y);
					break;
				case (int)panelArea.pad6:
					KeyPressFunction("6", e.X, e.Y);
					break;
				case (int)panelArea.pad7:
					KeyPressFunction("7", e.X, e.Y);
					break;
				case (int)panelArea.pad8:
					KeyPressFunction("8", e.X, e.Y);
					break;
				case (int)panelArea.pad9:
					KeyPressFunction("9", e.X, e.Y);
					break;
				case (int)panelArea.period:
					KeyPressFunction("#", e.X, e.Y);
					break;
				case (int)panelArea.sign:
					KeyPressFunction("*", e.X, e.Y);
					break;
				case (int)panelArea.clrBtn:
					KeyPressFunction("BS", e.X, e.Y);
					break;
				// Up, down, right and left areas are add, subtract, multiply and divide; the enter
				// area is equals.
				case (int)panelArea.arrowUp:
					ArithmeticOperandFunction(arithmeticOp.add);
					break;
				case (int)panelArea.arrowDown:
					ArithmeticOperandFunction(arithmeticOp.sub);
					break;
				case (int)panelArea.arrowRight:
					ArithmeticOperandFunction(arithmeticOp.mul);
					break;
				case (int)panelArea.arrowLeft:
					ArithmeticOperandFunction(arithmeticOp.div);
					break;
				case (int)panelArea.enterBtn:
					ArithmeticOperandFunction(arithmeticOp.none);
					break;
				// A click on the display opens the Cut/Copy/Paste menu.
				case (int)panelArea.disp:
					ShowEditShortcutMenu(e.X, e.Y);
					break;
				default:
					break;
			}
            // Set after the action so KeyPressFunction saw it clear; it stays set until MouseUp.
            flgPushed = true;
			Draw();
		}

		/// <summary>
		/// Releasing the button re-arms input and discards any shortcut menu.
		/// </summary>
		private void FunctionCalculatorForm_MouseUp(object sender, MouseEventArgs e)
		{
			//マウスボタン開放処理
			flgPushed = false;	//キーが押されたことを示す
			HideShortcutMenu();
			Draw();
		}

		private void FunctionCalculatorForm_KeyUp(object sender, KeyEventArgs e)
		{
			//キーから手を離したら
			flgPushed = false;	//キーが押されたことを示す
			HideShortcutMenu();
			Draw();
		}

		/// <summary>
		/// Backspace (character 8) becomes "BS", which clears the whole entry. The period area's
		/// origin is passed so a hex letter menu opened by "#" appears at the period key.
		/// </summary>
		private void FunctionCalculatorForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			//キーをおしたら

			string t = "";
			t = t + e.KeyChar;
			if (e.KeyChar == 0x08)
			{
				t = "BS";
			}
			KeyPressFunction(t, drawAreaPoint[(int)panelArea.period].X, drawAreaPoint[(int)panelArea.period].Y);
			Draw();
		}

		/// <summary>
		/// Appends a key to the text of x and makes x the displayed term. Nothing happens while
		/// flgPushed is set, and input is upper-cased so lowercase a to f work in Hex. Entry is
		/// capped at 15 characters, or 16 once a period follows the first character: typing a 16th
		/// digit into "123456789012345" is cut off again.
		/// </summary>
		private void KeyPressFunction(string keyChar, int pointX, int pointY)
		{
			//キー別処理
			string newTxt = x.disp;
			int maxLength = 15;
			keyChar = keyChar.ToUpper();
				flgDMSChk = false;
			if (!flgPushed)
			{
				flgPushed = true;
				//キーが押されていなかったら処理する。
				if (keyChar == "#")
				{
					// The Real radix item's check mark serves as the test for Real mode, the only
					// mode that accepts a decimal point.
					if (realMenuItem.Checked)
					{
						if (!pushedPeriod)
						{
							//小数点
							newTxt = newTxt + ".";
							pushedPeriod = true;
						}
					}
					// In Hex the period key opens the A-F menu at the key. Under Mono the pick is
					// typed inside Show, so it must pass flgPushed and its text is read back.
					else if (nowRadix == radix.hex)
					{
						flgPushed = false;
						ShowHexShortcutMenu(pointX, pointY);
						newTxt = x.disp;
					}
				}
				else if (keyChar == "BS")
				{
					//クリア
					newTxt = "";
					x = new calcTerm(0, nowRadix);
					dispTerm.sign = true;
					pushedPeriod = false;
				}
				else
				{
					switch (keyChar)
					{

							//数値キー
						case "0":
						case "1":
							newTxt = newTxt + keyChar;
							break;
						case "2":
						case "3":
						case "4":
						case "5":
						case "6":
						case "7":
							if (nowRadix != radix.bin) newTxt = newTxt + keyChar;
							break;
						case "8":
						case "9":
							if (nowRadix != radix.bin && nowRadix != radix.oct) newTxt = newTxt + keyChar;
							break;
						case "A":
							if (nowRadix == radix.hex) newTxt = newTxt + keyChar;
							// Clearing flgPushed after a letter lets the next letter chosen from
							// the hex menu be accepted without a key-up in between.
							flgPushed = false;	//キーが押されたことを示す
							break;
						case "B":
							if (nowRadix == radix.hex) newTxt = newTxt + keyChar;
							flgPushed = false;	//キーが押されたことを示す
							break;
						case "C":
							if (nowRadix == radix.hex) newTxt = newTxt + keyChar;
							flgPushed = false;	//キーが押されたことを示す
							break;
						case "D":
							if (nowRadix == radix.hex) newTxt = newTxt + keyChar;
							flgPushed = false;	//キーが押されたことを示す
							break;
						case "E":
							if (nowRadix == radix.hex) newTxt = newTxt + keyChar;
							flgPushed = false;	//キーが押されたことを示す
							break;
						case "F":
							if (nowRadix == radix.hex) newTxt = newTxt + keyChar;
							flgPushed = false;	//キーが押されたことを示す
							break;

						// Flipping the sign negates dispTerm's value through the calcTerm sign
						// setter; x is not rewritten below for this key.
						case "*":
							dispTerm.sign = !dispTerm.sign;
							break;
						default:
							break;
					}
				}
				if (newTxt.Length > 0)
				{
					// IndexOf above zero excludes a leading period, so ".12" gains no extra
					// character.
					if (newTxt.IndexOf(".") > 0)
					{
						maxLength++;
					}
				}
				if (newTxt.Length > maxLength)
				{
					newTxt = newTxt.Substring(0, maxLength);
				}

				// Setting disp reparses the value and resets the sign to positive, so the sign is
				// copied from dispTerm only while the same number is still being typed; the first
				// digit after an operator starts a positive number. Assigning dispTerm copies x,
				// and flgArithChk records that an operand is now present.
				if (keyChar != "*")
				{
					x.disp = newTxt;
					x.sign = (flgArithChk ? dispTerm.sign : true);	
					dispTerm = x;
					flgArithChk = true;
				}
			}
		}

		/// <summary>
		/// Up, Down, Left, Right and Return run add, subtract, multiply, divide and equals. They
		/// are ignored while a key is held or a shortcut menu is open, and flgPushed is set before
		/// the call so a held key does not repeat.
		/// </summary>
		private void FunctionCalculatorForm_KeyDown(object sender, KeyEventArgs e)
		{
			//キーを押した
			if (!flgPushed && flgHideContextmenu)
			{
				switch (e.KeyCode)
				{
					case Keys.Up:
						flgPushed = true;	//キーが押されたことを示す
						ArithmeticOperandFunction(arithmeticOp.add);
						break;
					case Keys.Down:
						flgPushed = true;	//キーが押されたことを示す
						ArithmeticOperandFunction(arithmeticOp.sub);
						break;
					case Keys.Left:
						flgPushed = true;	//キーが押されたことを示す
						ArithmeticOperandFunction(arithmeticOp.mul);
						break;
					case Keys.Right:
						flgPushed = true;	//キーが押されたことを示す
						ArithmeticOperandFunction(arithmeticOp.div);
						break;
					case Keys.Return:
						flgPushed = true;	//キーが押されたことを示す
						ArithmeticOperandFunction(arithmeticOp.none);
						break;
					default:
						break;
				}
				Draw();
			}
		}

		/// <summary>
		/// A new context menu is built on each call and is cleared again by HideShortcutMenu on key
		/// or mouse release.
		/// </summary>
		private void ShowEditShortcutMenu(int x, int y)
		{
			//エディットショートカットメニュー表示
			this.ContextMenu = new ContextMenu();
			this.ContextMenu.MenuItems.Add(CreateMenuItem("Cut", new EventHandler(this.OtherFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("Copy", new EventHandler(this.OtherFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("Paste", new EventHandler(this.OtherFunction_Click)));
			ContextMenu.Show(this, new Point(x, y));
			flgHideContextmenu = false;
		}

		/// <summary>
		/// The A to F items call HexFunction_Click, which feeds the letter to KeyPressFunction.
		/// </summary>
		private void ShowHexShortcutMenu(int x, int y)
		{
			//16進数のキー入力用ショートカットメニュー表示
			this.ContextMenu = new ContextMenu();
			this.ContextMenu.MenuItems.Add(CreateMenuItem("A", new EventHandler(this.HexFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("B", new EventHandler(this.HexFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("C", new EventHandler(this.HexFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("D", new EventHandler(this.HexFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("E", new EventHandler(this.HexFunction_Click)));
			this.ContextMenu.MenuItems.Add(CreateMenuItem("F", new EventHandler(this.HexFunction_Click)));
			ContextMenu.Show(this, new Point(x, y));
			flgHideContextmenu = false;
		}

		/// <summary>
		/// Clears the menu's items before dropping it and re-enables the operator keys in KeyDown.
		/// </summary>
		private void HideShortcutMenu()
		{
			//ショートカットメニュー非表示
			if (this.ContextMenu != null)
			{
				this.ContextMenu.MenuItems.Clear();
			}
			this.ContextMenu = null;
			flgHideContextmenu = true;
		}

		/// <summary>
		/// Applies the pending operator to the left operand (yy) and the new one (xx), then decides
		/// what becomes y, dispTerm and nowArithOp. Trace 5 + 3 Enter: typing 5 makes dispTerm 5;
		/// add finds nothing pending, copies 5 into y and stores add; typing 3 sets dispTerm 3;
		/// Enter computes 5 + 3 = 8, stores it in y, shows y and stores none.
		/// </summary>
		private void ArithmeticOperandFunction(arithmeticOp aOp)
		{
			//演算処理
			decimal result = dispTerm.reg;
			decimal xx, yy;

			flgDMSChk = false;
			// In constant mode y holds the constant and the new value comes first: after 3 + +
			// (constant mode on), typing 10 and Enter computes 10 + 3 = 13, and each further entry
			// and Enter adds 3 again.
			if (constCalcFlag)
			{
				yy = dispTerm.reg;
				xx = y.reg;
			}
			else
			{
				yy = y.reg;
				xx = dispTerm.reg;
			}
			
			// %の処理
			if (aOp == arithmeticOp.percent)
			{
				try
				{
					switch (nowArithOp)
					{
						case arithmeticOp.add:
							xx = yy * (xx / 100);
							break;
						case arithmeticOp.sub:
							xx = yy * (xx / 100);
							break;
						case arithmeticOp.mul:
							xx = xx / 100;
							break;
						case arithmeticOp.div:
							xx = xx / 100;
							break;
						case arithmeticOp.permutation:
							xx = yy * (xx / 100);
							break;
						case arithmeticOp.combination:
							xx = yy * (xx / 100);
							break;
						case arithmeticOp.pow:
							xx = yy * (xx / 100);
							break;
						default:
							break;
					}
				}
				catch (OverflowException)
				{
					// Past decimal's range the operand becomes the error value, as in CheckDouble.
					xx = decimal.MaxValue;
				}
				aOp = arithmeticOp.none;
			}

			// 項が二つ揃ったら、演算実行
			if (nowArithOp != arithmeticOp.none || aOp != arithmeticOp.none)
			{
				try
				{
					switch (nowArithOp)
					{
						case arithmeticOp.add:
							// Each case computes only when a new operand was entered or constant
							// mode is on, so pressing another operator right after one just
							// replaces the pending operator.
							if (flgArithChk || constCalcFlag) result = yy + xx;
							break;
						case arithmeticOp.sub:
							if (flgArithChk || constCalcFlag) result = yy - xx;
							break;
						case arithmeticOp.mul:
							if (flgArithChk || constCalcFlag) result = yy * xx;
							break;
						case arithmeticOp.div:
							// With a zero divisor result keeps its starting value, dispTerm's own
							// value.
							if ((flgArithChk || constCalcFlag) && xx != 0) result = yy / xx;
							break;
						case arithmeticOp.pow:
							// The power, permutation and combination results pass through double,
							// and CheckDouble maps NaN or out-of-range results to
							// decimal.MaxValue.
							if (flgArithChk || constCalcFlag) result = CheckDouble(Math.Pow((double)yy, (double)xx));
							break;
						case arithmeticOp.permutation:
							if (flgArithChk || constCalcFlag) result = CheckDouble(Permutation((double)yy, (double)xx));
							break;
						case arithmeticOp.combination:
							if (flgArithChk || constCalcFlag) result = CheckDouble(Combination((double)yy, (double)xx));
							break;
						case arithmeticOp.and:
							// Logic operators truncate both operands to long before combining them.
							if (flgArithChk || constCalcFlag) result = ((long)yy & (long)xx);
							break;
						case arithmeticOp.or:
							if (flgArithChk || constCalcFlag) result = ((long)yy | (long)xx);
							break;
						case arithmeticOp.xor:
							if (flgArithChk || constCalcFlag) result = ((long)yy ^ (long)xx);
							break;
						// With no operator pending, the displayed value is copied into y as the
						// left operand for the operator being stored.
						case arithmeticOp.none:
							y = dispTerm;
							break;
						default:
							break;
					}
				}
				catch (OverflowException)
				{
					// A result past decimal's range, or past long's for the logic operators, becomes the
					// error value that CheckDouble gives.
					result = decimal.MaxValue;
				}
			
				// In constant mode Enter only replaces the displayed value; y keeps the constant
				// and the operator stays.
				if (constCalcFlag && aOp == arithmeticOp.none)
				{
					//定数演算だったら
					dispTerm.reg = result;
				}
				else if (aOp == nowArithOp && !flgArithChk)
				{
					//“＝”キーを押していたら
					constCalcFlag = !constCalcFlag;
					y = dispTerm;
					nowArithOp = aOp;
				}
				else if (constCalcFlag)
				{
					constCalcFlag = false;
					y = dispTerm;
					nowArithOp = aOp;
				}
				else
				{
					//その他のとき
					y.reg = result;
					dispTerm = y;
					constCalcFlag = false;
					nowArithOp = aOp;
				}
				// After an operation the next digit starts a new number.
				x = new calcTerm(0, nowRadix);
				pushedPeriod = false;
			}
			// Cleared on every call, so a repeated operator press with no new digits reaches the
			// constant-mode toggle above.
			flgArithChk = false; //演算・関数処理の有無をチェックする
		}

		/// <summary>
		/// Converts an angle in the current unit to radians: 90 degrees and 100 gradians both give
		/// π/2.
		/// </summary>
		private double toRad(double p)
		{
			switch(nowAngle)
			{
				case angle.degree:
					p = p * Math.PI / 180;
					break;
				case angle.radian:
					break;
				case angle.gradian:
					p = p * Math.PI / 200;
					break;
				default:
					break;
			}
			return p;
		}

		/// <summary>
		/// Inverse of toRad, applied to the radians that the inverse trig functions return.
		/// </summary>
		private double toAngle(double p)
		{
			switch (nowAngle)
			{
				case angle.degree:
					p = p * 180 / Math.PI;
					break;
				case angle.radian:
					break;
				case angle.gradian:
					p = p * 200 / Math.PI;
					break;
				default:
					break;
			}
			return p;
		}

		/// <summary>
		/// Picks the function by the clicked item's Text. One-operand functions replace dispTerm's
		/// value through double and CheckDouble and set flgArithChk so the result counts as a new
		/// operand; x^y, xPy, xCy, the logic operators and % go through ArithmeticOperandFunction
		/// instead.
		/// </summary>
		private void OperandFunction_Click(object sender, System.EventArgs e)
		{
			// 単項演算処理
			MenuItem fncItem = (MenuItem)sender;

			flgDMSChk = false;

			switch (fncItem.Text)
			{
				case "sin":
					dispTerm.reg = CheckDouble(Math.Sin(toRad((double)dispTerm.reg)));
					flgArithChk = true;
					break;
				case "cos":
					dispTerm.reg = CheckDouble(Math.Cos(toRad((double)dispTerm.reg)));
					flgArithChk = true;
					break;
				case "tan":
					dispTerm.reg = CheckDouble(Math.Tan(toRad((double)dispTerm.reg)));
					flgArithChk = true;
					break;
				case "asin":
					dispTerm.reg = CheckDouble(toAngle(Math.Asin((double)dispTerm.reg)));
					flgArithChk = true;
					break;
				case "acos":
					dispTerm.reg = CheckDouble(toAngle(Math.Acos((double)dispTerm.reg)));
					flgArithChk = true;
					break;
				case "atan":
					dispTerm.reg = CheckDouble(toAngle(Math.Atan((double)dispTerm.reg)));
					flgArithChk = true;
					break;

				case "sinh":
					dispTerm.reg = CheckDouble(SinhPriv((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "cosh":
					dispTerm.reg = CheckDouble(CoshPriv((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "tanh":
					dispTerm.reg = CheckDouble(TanhPriv((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "asinh":
					dispTerm.reg = CheckDouble(ASinhPriv((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "acosh":
					dispTerm.reg = CheckDouble(ACoshPriv((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "atanh":
					dispTerm.reg = CheckDouble(ATanhPriv((double)dispTerm.reg));
					flgArithChk = true;
					break;

				case "1/x":
					// The reciprocal of zero is shown as 0 instead of an error.
					dispTerm.reg = dispTerm.reg == 0 ? (decimal)0 : (decimal)1 / dispTerm.reg;
					flgArithChk = true;
					break;
				// Squaring stays in decimal, so no digits are lost through double.
				case "x^2":
					try
					{
						dispTerm.reg = dispTerm.reg * dispTerm.reg;
					}
					catch (OverflowException)
					{
						// Past decimal's range the square becomes the error value, as in CheckDouble.
						dispTerm.reg = decimal.MaxValue;
					}
					flgArithChk = true;
					break;
				case "sqrt":
					dispTerm.reg = CheckDouble(Math.Sqrt((double)dispTerm.reg));
					flgArithChk = true;
					break;

				case "10^x":
					dispTerm.reg = CheckDouble(Math.Pow(10, (double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "exp":
					dispTerm.reg = CheckDouble(Math.Exp((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "log10":
					dispTerm.reg = CheckDouble(Math.Log10((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "ln":
					dispTerm.reg = CheckDouble(Math.Log((double)dispTerm.reg));
					flgArithChk = true;
					break;

				case "x^y":
					ArithmeticOperandFunction(arithmeticOp.pow);
					break;

				case "Round":
					dispTerm.reg = CheckDouble(Math.Round((double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "x!":
					// x! is computed as the permutation of n items taken n at a time, so 5 gives
					// 5*4*3*2*1 = 120 and non-integers or negatives give NaN, which becomes the
					// error value.
					dispTerm.reg = CheckDouble(Permutation((double)dispTerm.reg, (double)dispTerm.reg));
					flgArithChk = true;
					break;
				case "xPy":
					ArithmeticOperandFunction(arithmeticOp.permutation);
					break;
				case "xCy":
					ArithmeticOperandFunction(arithmeticOp.combination);
					break;

				case "And":
					ArithmeticOperandFunction(arithmeticOp.and);
					break;
				case "Or":
					ArithmeticOperandFunction(arithmeticOp.or);
					break;
				case "Xor":
					ArithmeticOperandFunction(arithmeticOp.xor);
					break;

				case "%":
					ArithmeticOperandFunction(arithmeticOp.percent);
					break;

				default:
					break;
			}
			// Whatever function ran, the next digit begins a new number.
			x = new calcTerm(0, nowRadix);
			pushedPeriod = false;
			Draw();
		}

		/// <summary>
		/// Hyperbolic functions built from Math.Exp and Math.Log using the exponential definitions.
		/// </summary>
		private double SinhPriv(double p) {
			return ((Math.Exp(p) - Math.Exp(-p)) / 2.0);
		}
		private double CoshPriv(double p) {
			return ((Math.Exp(p) + Math.Exp(-p)) / 2.0);
		}
		/// <summary>
		/// Rewrites tanh as 1 - 2e^-p/(e^p + e^-p), the same value as (e^p - e^-p)/(e^p + e^-p).
		/// </summary>
		private double TanhPriv(double p) {
			return (1.0 - ((Math.Exp(-p)) / (Math.Exp(p) + Math.Exp(-p)) * 2));
		}
		private double ASinhPriv(double p) {
			return Math.Log(p + Math.Sqrt(p * p + 1.0));
		}
		/// <summary>
		/// Below 1 the square root is NaN, which CheckDouble turns into the error value.
		/// </summary>
		private double ACoshPriv(double p) {
			return Math.Log(p + Math.Sqrt(p * p - 1.0));
		}
		/// <summary>
		/// At p = 1 the quotient is infinite and CheckDouble turns it into the error value.
		/// </summary>
		private double ATanhPriv(double p) {
			return Math.Log((1 + p) / (1 - p)) / 2.0;
		}

		/// <summary>
		/// NaN, infinities and anything beyond decimal's range become decimal.MaxValue. In Real
		/// mode that value formats to far more than 16 characters, so calcTerm.disp turns it into
		/// "Error! " and writeSegment draws the error image.
		/// </summary>
		private decimal CheckDouble(double p)
		{
			return (double.IsNaN(p) || p > (double)decimal.MaxValue || p < (double)decimal.MinValue) ? decimal.MaxValue : (decimal)p;
		}

		/// <summary>
		/// Accepts zero as well as positive whole numbers.
		/// </summary>
		private bool isPosInteger(double p)
		{
			if (p < 0)
			{
				return false;
			}
			else if (p == Math.Round(p))
			{
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Multiplies r falling factors n, n-1, …, so 5P2 = 5*4 = 20. Before looping it estimates
		/// the result's number of decimal digits with Stirling's approximation of log10 n!, and
		/// gives NaN when the estimate reaches 17; n &lt; r or non-integer input also gives NaN.
		/// </summary>
		private double Permutation(double n, double r)
		{
			//順列
			double result = 1;
			//n>=r>=0で整数だったら
			if (isPosInteger(n) && isPosInteger(r))
			{
				double capp;
				int i;
				//計算結果が無限大にならないか桁数を比べてみる。大丈夫そうだったら、nからrまで掛け算する。
				if (n == r)
				{
					// Stirling's log10 n!: for n = 10 it gives 10.5 + 0.399 - 4.343 = 6.56,
					// matching 10! = 3,628,800. For n = 0 the log is negative infinity, so the
					// loop runs zero times and 0! returns 1.
					capp = Math.Log10(n) * (n + 0.5) + Math.Log10(Math.Sqrt(2 * Math.PI)) - Math.Log10(Math.E) * n;
					if (capp < 17)
					{
						i = (int)r;
						while (i > 0)
						{
							result = result * n;
							n = n - 1;
							i--;
						}
					}
					else
					{
						result = Double.NaN;
					}
				}
				else if (n > r)
				{
					// Estimates log10 of n!/(n-r)!; the constant terms of Stirling's formula
					// cancel in the quotient.
					capp = Math.Log10(n) * (n + 0.5) - Math.Log10(n - r) * (n - r + 0.5) - Math.Log10(Math.E) * r;
					if (capp < 17)
					{
						i = (int)r;
						while (i > 0)
						{
							result = result * n;
							n = n - 1;
							i--;
						}
					}
					else
					{
						result = Double.NaN;
					}
				}
				else
				{
					result = Double.NaN;
				}
			}
			else
			{
				result = Double.NaN;
			}
			return result;
		}

		/// <summary>
		/// Uses the symmetry nCr = nC(n-r) to loop over the smaller count, multiplying by n and
		/// dividing by the step number in turn so each partial result is itself a binomial
		/// coefficient. 5C2: 5/1 = 5, then 5*4/2 = 10; 5C3 swaps to r = 2 and gives the same 10.
		/// </summary>
		private double Combination(double n, double r)
		{
			//組み合わせ
			double result;
			double n_r = n - r;
			double i = 1;
			if ((n < 0.0) || (r < 0.0) || (n < r))
				result = Double.NaN;
			//n>=r>=0かつ整数だったら
			else if (isPosInteger(n) && isPosInteger(r))
			{
				if (n == r || r == 0)
					result = 1;
				else
				{
					result = 1;
					if (r > n_r)
					{
						n_r = r;
						r = n - r;
					}
					// Stirling-based digit estimate of n!/(r!(n-r)!); 17 or more gives NaN like
					// Permutation.
					double capp = Math.Log10(n) * (n + 0.5) - Math.Log10(Math.Sqrt(2 * Math.PI)) - Math.Log10(r) * (r + 0.5) - Math.Log10(n_r) * (n_r + 0.5);
					if (capp < 17)
					{
						i = 1;
						for (int j = 0; j < (int)r; j++)
						{
							result = result * n;
							result = result / i;
							n = n - 1;
							i = i + 1;
						}
					}
					else
					{
						result = Double.NaN;
					}
				}
			}
			else
			{
				result = Double.NaN;
			}
			return result;
		}

		/// <summary>
		/// Formats a decimal number of degrees as degrees:minutes:seconds. 1.5 builds " 1:30:0"
		/// then seconds to 16 - 7 - 1 = 8 places, " 1:30:00.00000000"; the leading space is removed
		/// and trailing zeros stripped to "1:30:00.", and Draw drops the final period for the
		/// clipboard.
		/// </summary>
		private string GetDMS(decimal n)
		{
			string s;
			// The leading space holds the place of a minus sign so the precision calculation below
			// sees the same length for both signs.
			s = " ";
			if (n < 0) 
			{
				s = "-";
				n = decimal.Negate(n);
			}

			s += decimal.Floor(n).ToString("F0");
			// More than nine digits of whole degrees gives "Error!", whose "!" makes writeSegment
			// draw the error image.
			if (s.Length > 10) return "Error!";
			s += ":";
			n = n - decimal.Floor(n);
			n = n * 60;
			if(decimal.Floor(n) < 10)
			{
				s += "0";
			}
			s += decimal.Floor(n).ToString("F0") + ":";
			n = n - decimal.Floor(n);
			n = n * 60;
			if(decimal.Floor(n) < 10)
			{
				s += "0";
			}
			s = s + n.ToString("F"+(16 - s.Length - decimal.Floor(n).ToString().Length).ToString());
			if (s.IndexOf(".") < 0)
			{
				s += ".";
			}
			while (s.IndexOf(" ") == 0) s = s.Remove(0, 1);
			while (s.Substring(s.Length - 1, 1) == "0") s = s.Remove(s.Length - 1, 1);
			return s;
		}

		/// <summary>
		/// "Default" selects the embedded images through an empty folder name; any other item's
		/// text is the skin folder. A skin that loads fully leaves panelMode false and checks its
		/// own item; Default, or a folder that fails and falls back, sets panelMode and checks
		/// Default. The choice is saved right away.
		/// </summary>
		private void ChangeSkinClick(object sender, System.EventArgs e)
		{
			// スキンを変えるメニュークリック時の処理
			MenuItem mItem = (MenuItem)sender;
			bool flgLoadSuccess = true;

			if(mItem.Text == "Default")
			{
                currentSkinDirectory = "";
			}
			else
			{
				currentSkinDirectory = mItem.Text;
			}
			flgLoadSuccess = LoadSkinImages(currentSkinDirectory);

			if (flgLoadSuccess)
			{
				panelMode = false;
				defaultSkinMenuItem.Checked = false;

				for (int i = 0; i < panelMenuItem.Length; i++)
				{
					panelMenuItem[i].Checked = (currentSkinDirectory == panelMenuItem[i].Text) ? true : false;
				}
			}
			else
			{
				panelMode = true;
				defaultSkinMenuItem.Checked = true;
				for (int i = 0; i < panelMenuItem.Length; i++)
				{
					panelMenuItem[i].Checked = false;
				}
			}
			SetSetting();
		}

		/// <summary>
		/// Saves the skin settings before closing the form.
		/// </summary>
		private void OtherFunction_Quit_Click(object sender, System.EventArgs e)
		{
			SetSetting();
			Close();
		}

		/// <summary>
		/// Handles the Others menu by item Text. The D:M:S flag is cleared first and restored only
		/// by Copy, so copying keeps the degrees display while every other item leaves it.
		/// </summary>
		private void OtherFunction_Click(object sender, System.EventArgs e)
		{
			// その他の演算処理
			MenuItem otherMenuItem = (MenuItem)sender;
			bool flgTmp;
			flgTmp = flgDMSChk;
			flgDMSChk = false;

			switch (otherMenuItem.Text)
			{
					//ACクリアー
				case "AC":
					InitReg();
					break;
					//M+
				case "M+":
					// Memory keys work on the displayed value; Draw shows the memory indicator
					// whenever memoryReg is not zero.
					memoryReg = memoryReg + dispTerm.reg;
					break;
					//M-
				case "M-":
					memoryReg = memoryReg - dispTerm.reg;
					break;
					//MR
				case "MR":
					dispTerm.reg = memoryReg;
					x = new calcTerm(0, nowRadix);
					flgArithChk = true;
					break;
					//MC
				case "MC":
					memoryReg = 0;
					break;
					//Angle chg
				case "Deg":
					nowAngle = angle.degree;
					degMenuItem.Checked = true;
					radMenuItem.Checked = false;
					gradMenuItem.Checked = false;
					break;
				case "Rad":
					nowAngle = angle.radian;
					degMenuItem.Checked = false;
					radMenuItem.Checked = true;
					gradMenuItem.Checked = false;
					break;
				case "Grad":
					nowAngle = angle.gradian;
					degMenuItem.Checked = false;
					radMenuItem.Checked = false;
					gradMenuItem.Checked = true;
					break;

					//Base chg
				case "Real":
					nowRadix = radix.real;
					// nowRadix must be set before rebuilding the menus, since the hex letter items
					// depend on it. The rebuild recreates the Angle items checked after nowAngle
					// and the Radix items with their default check marks, set again below.
					SetMainMenus(true);
					// Setting cardinalNumber redraws each term's text from its value in the new
					// base; integer bases show only the whole part of the magnitude, so 10.75
					// appears as A in Hex while the value itself stays 10.75.
					x.cardinalNumber = nowRadix;
					y.cardinalNumber = nowRadix;
					dispTerm.cardinalNumber = nowRadix;
					realMenuItem.Checked = true;
					binMenuItem.Checked = false;
					octMenuItem.Checked = false;
					decMenuItem.Checked = false;
					hexMenuItem.Checked = false;
					break;
				case "Bin":
					nowRadix = radix.bin;
					SetMainMenus(false);
					x.cardinalNumber = nowRadix;
					y.cardinalNumber = nowRadix;
					dispTerm.cardinalNumber = nowRadix;
					realMenuItem.Checked = false;
					binMenuItem.Checked = true;
					octMenuItem.Checked = false;
					decMenuItem.Checked = false;
					hexMenuItem.Checked = false;
					break;
				case "Oct":
					nowRadix = radix.oct;
					SetMainMenus(false);
					x.cardinalNumber = nowRadix;
					y.cardinalNumber = nowRadix;
					dispTerm.cardinalNumber = nowRadix;
					realMenuItem.Checked = false;
					binMenuItem.Checked = false;
					octMenuItem.Checked = true;
					decMenuItem.Checked = false;
					hexMenuItem.Checked = false;
					break;
				case "Dec":
					nowRadix = radix.dec;
					SetMainMenus(false);
					x.cardinalNumber = nowRadix;
					y.cardinalNumber = nowRadix;
					dispTerm.cardinalNumber = nowRadix;
					realMenuItem.Checked = false;
					binMenuItem.Checked = false;
					octMenuItem.Checked = false;
					decMenuItem.Checked = true;
					hexMenuItem.Checked = false;
					break;
				case "Hex":
					nowRadix = radix.hex;
					SetMainMenus(false);
					x.cardinalNumber = nowRadix;
					y.cardinalNumber = nowRadix;
					dispTerm.cardinalNumber = nowRadix;
					realMenuItem.Checked = false;
					binMenuItem.Checked = false;
					octMenuItem.Checked = false;
					decMenuItem.Checked = false;
					hexMenuItem.Checked = true;
					break;

					//Constants
				case "PI":
					// Constants replace the displayed value and count as a new operand.
					dispTerm.reg = 3.14159265358979M;
					x = new calcTerm(0, nowRadix);
					flgArithChk = true;
					break;
				case "e":
					dispTerm.reg = 2.71828182845904M;
					x = new calcTerm(0, nowRadix);
					flgArithChk = true;
					break;
				// Swaps y and dispTerm using x as the temporary, then clears x for fresh entry.
				case "x<->y":
					x = y;
					y = dispTerm;
					dispTerm = x;
					x = new calcTerm(0, nowRadix);
					pushedPeriod = false;
					flgArithChk = true;
					break;

					//D:M:S
				case "D:M:S":
					// Only sets the flag; Draw does the conversion from dispTerm's value at the
					// next repaint.
					flgDMSChk = true;
					x = new calcTerm(0, nowRadix);
					flgArithChk = true;
					pushedPeriod = false;
					break;

					//Cut & Copy & Paste
				case "Cut":
					// Copies the last drawn display text, then zeroes the entry and the display.
					Clipboard.SetDataObject(clipBoardString);
					x = new calcTerm(0, nowRadix);
					dispTerm = x;
					flgArithChk = true;
					break;
				case "Copy":
					Clipboard.SetDataObject(clipBoardString);
					flgDMSChk = flgTmp;
					break;
				case "Paste":
					dispTerm.sign = true;
					// Clipboard text is parsed in the current base, and the parsed value sets the
					// sign.
					dispTerm.reg = pasteReg(nowRadix);
					x = new calcTerm(0, nowRadix);
					flgArithChk=true;
					break;
				default:
					break;
			}
			Draw();
		}

		/// <summary>
		/// A letter reaches KeyPressFunction only while flgPushed is clear; the "#" branch clears
		/// it before opening this menu, and each letter clears it again. The zero coordinates do
		/// not matter, since they are used only when "#" opens the menu.
		/// </summary>
		private void HexFunction_Click(object sender, System.EventArgs e)
		{
			//16進数キー入力用
			MenuItem otherMenuItem = (MenuItem)sender;

			switch (otherMenuItem.Text)
			{
				case "A":
					if (nowRadix == radix.hex) KeyPressFunction(otherMenuItem.Text, 0, 0);
					break;
				case "B":
					if (nowRadix == radix.hex) KeyPressFunction(otherMenuItem.Text, 0, 0);
					break;
				case "C":
					if (nowRadix == radix.hex) KeyPressFunction(otherMenuItem.Text, 0, 0);
					break;
				case "D":
					if (nowRadix == radix.hex) KeyPressFunction(otherMenuItem.Text, 0, 0);
					break;
				case "E":
					if (nowRadix == radix.hex) KeyPressFunction(otherMenuItem.Text, 0, 0);
					break;
				case "F":
					if (nowRadix == radix.hex) KeyPressFunction(otherMenuItem.Text, 0, 0);
					break;
				default:
					break;
			}
			Draw();
		}

		/// <summary>
		/// The item's Text also serves as the command name the click handlers switch on.
		/// </summary>
		private MenuItem CreateMenuItem(string itemName, EventHandler e)
		{
			//メニュー項目生成
			MenuItem mi = new MenuItem();
			mi.Text = itemName;
			mi.Click += e;
			return (mi);
		}

		/// <summary>
		/// Converts clipboard text to a value in the given base. A leading "-" is taken off and
		/// applied at the end, and leading zeros are stripped. Bin and Oct read each character as a
		/// decimal digit and accumulate it, so "101" in Bin is 5; Hex uses long.Parse and Real and
		/// Dec use decimal.Parse. Text that fails to parse, including "" (as "000" becomes), gives
		/// 0.
		/// </summary>
		private decimal strToDec(string str, radix argRadix)
		{
			//文字列を指定の進法の数値に変換する
			decimal result = 0;
			int i;
			bool flgSign = true;

			if (str.IndexOf("-") == 0)
			{
				flgSign = false;
				str = str.Substring(1);
			}
			while (str.IndexOf("0") == 0) str = str.Substring(1);

			try
			{
				if (argRadix == radix.bin)
				{
					for (i = 0; i < str.Length; i++)
					{
						result *= 2;
						result += decimal.Parse(str.Substring(i, 1));
					}
				}
				else if (argRadix == radix.oct)
				{
					for (i = 0; i < str.Length; i++)
					{
						result *= 8;
						result += decimal.Parse(str.Substring(i, 1));
					}
				}
				else if (argRadix == radix.hex)
				{
					result = long.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier);
				}
				else
				{
					result = decimal.Parse(str);
				}
				if (!flgSign) result *= -1;
			}
			catch (FormatException)
			{
				result = 0;
			}
			catch (OverflowException)
			{
				// Text past decimal's range, or long's in Hex, becomes the error value.
				result = decimal.MaxValue;
			}
			return (result);
		}

		/// <summary>
		/// Clipboard content with no text form gives 0; otherwise the text is parsed in the current
		/// base.
		/// </summary>
		private decimal pasteReg(radix dispRadix)
		{
			decimal result;
			string str;
			//貼り付け操作の処理
			str = (string)Clipboard.GetDataObject().GetData("System.String", true);
			if (str == null)
			{
				result = 0;
			}
			else
			{
				result = strToDec(str, nowRadix);
			}
			return result;
		}

		/// <summary>
		/// Each paint recomposes and redraws the whole panel.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			//ペイント
			Draw();
		}

		/// <summary>
		/// Draws the panel background, the display text and then the indicators into offImg, and
		/// finally stretches offImg over the form. It also refreshes clipBoardString, so Cut and
		/// Copy use what was last drawn.
		/// </summary>
		private void Draw()
		{
			//フォーム全体に図形描画を試してみる。
			int tMode = 0;
			g.DrawImage(panelImage, 0, 0);
			// In D:M:S mode the text comes from dispTerm's value; otherwise from its stored digit
			// text.
			clipBoardString = (flgDMSChk) ? GetDMS(dispTerm.reg) : setSegment(dispTerm);
			writeSegment(clipBoardString, g);
			if (clipBoardString.LastIndexOf(".") == clipBoardString.Length - 1)
			{
				clipBoardString = clipBoardString.Substring(0, clipBoardString.Length - 1);
			}
			// The operator indicator row is the operator's own number; nothing is drawn when no
			// operator is pending.
			if (nowArithOp != arithmeticOp.none)
			{
				g.DrawImage(num2Image,
					   new Rectangle(drawAreaPoint[(int)panelArea.arith].X,
									drawAreaPoint[(int)panelArea.arith].Y,
									num2Image.Width,
									num2Height),
					   0,
					   num2PosY[(int)nowArithOp],
					   num2Image.Width,
					   num2Height,
					   GraphicsUnit.Pixel,
					   num2Color);
			}
			if (constCalcFlag)
			{
				g.DrawImage(num2Image,
					   new Rectangle(drawAreaPoint[(int)panelArea.ConstArea].X,
									drawAreaPoint[(int)panelArea.ConstArea].Y,
									num2Image.Width,
									num2Height),
					   0,
					   num2PosY[(int)num2Pos.ConstIndicator],
					   num2Image.Width,
					   num2Height,
					   GraphicsUnit.Pixel,
					   num2Color);
			}
			if (memoryReg != 0)
			{
				g.DrawImage(num2Image,
					   new Rectangle(drawAreaPoint[(int)panelArea.MemoryArea].X,
									drawAreaPoint[(int)panelArea.MemoryArea].Y,
									num2Image.Width,
									num2Height),
					   0,
					   num2PosY[(int)num2Pos.MemoryIndicator],
					   num2Image.Width,
					   num2Height,
					   GraphicsUnit.Pixel,
					   num2Color);
			}
			// In Real mode the mode indicator shows the angle unit, in the integer bases the base.
			if (nowRadix == radix.real)
			{
				switch (nowAngle)
				{
					case angle.degree:
						tMode = (int)num2Pos.deg;
						break;
					case angle.radian:
						tMode = (int)num2Pos.rad;
						break;
					case angle.gradian:
						tMode = (int)num2Pos.grad;
						break;
				}
			}
			else
			{
				switch (nowRadix)
				{
					case radix.bin:
						tMode = (int)num2Pos.bin;
						break;
					case radix.oct:
						tMode = (int)num2Pos.oct;
						break;
					case radix.dec:
						tMode = (int)num2Pos.dec;
						break;
					case radix.hex:
						tMode = (int)num2Pos.hex;
						break;
				}
			}
			g.DrawImage(num2Image,
					   new Rectangle(drawAreaPoint[(int)panelArea.angle].X,
									drawAreaPoint[(int)panelArea.angle].Y,
									num2Image.Width,
									num2Height),
					   0,
					   num2PosY[tMode],
					   num2Image.Width,
					   num2Height,
					   GraphicsUnit.Pixel,
					   num2Color);
			// Stretching to the form's Width and Height matches the scaling that MouseDown undoes
			// to find the mask pixel.
			Graphics formGraphics = this.CreateGraphics();
			formGraphics.DrawImage(
				offImg,
				new Rectangle(0, 0, this.Width, this.Height),
				new Rectangle(0, 0, offImg.Width, offImg.Height),
				GraphicsUnit.Pixel);
			formGraphics.Dispose();
			SetInputStatus(7);
		}

		/// <summary>
		/// Gives the display a period to anchor on: "" becomes "0.", ".5" becomes "0.5", "12"
		/// becomes "12.", with "-" in front for a negative sign. The term arrives as a copy, so the
		/// error reset inside the disp getter does not touch dispTerm.
		/// </summary>
		private string setSegment(calcTerm segTerm)
		{
			//表示のための文字列を作って返す
			string segStr = segTerm.disp;
			if(segStr == "")
			{
				segStr = "0.";
			}
			else if(segStr.IndexOf(".") == 0)
			{
				segStr = "0" + segStr;
			}
			else if (segStr.IndexOf(".") < 0)
			{
				segStr = segStr + ".";
			}
			if(!segTerm.sign)
			{
				segStr = "-" + segStr;
			}
			return segStr;
		}

		/// <summary>
		/// Right-aligns the text in 17 characters, adds thousands commas left of the period (or the
		/// colon in D:M:S), then draws one glyph cell per character. Text containing "!" draws the
		/// whole error row instead.
		/// </summary>
		private void writeSegment(string segStr, Graphics g)
		{
			//文字列を表示する
			if (segStr.IndexOf("!") < 0)
			{
				int idxNo, dispSegNo, tSeg, tSegLine;
				string planeStr;
				planeStr = segStr.PadLeft(17);

				if (planeStr.IndexOf(":") < 0)
				{
					idxNo = planeStr.IndexOf(".") - 1;
				}
				else
				{
					idxNo = planeStr.IndexOf(":") - 1;
				}

				dispSegNo = 0;
				// Walks left from the last whole-number digit until a space or minus and inserts a
				// comma before every third digit; inserting to the right of idxNo leaves the walk
				// unaffected, so "1234." becomes "1,234.".
				for (; idxNo >= 0; idxNo--)
				{
					if(planeStr.Substring(idxNo,1) == " " || planeStr.Substring(idxNo,1) == "-")
					{
						break;
					}
					if (dispSegNo > 0 && dispSegNo % 3 == 0)
					{
						planeStr = planeStr.Insert(idxNo + 1, ",");
					}
					dispSegNo++;
				}

				idxNo = 0;
				dispSegNo = 0;
				for (; idxNo < planeStr.Length; idxNo++)
				{
					string tChar = planeStr.Substring(idxNo, 1);

					switch(tChar)
					{
						case " ":
							tSeg = (int)num1SignPos.segBlank;
							tSegLine = 1;
							break;
						case ".":
							tSeg = (int)num1SignPos.segPeriod;
							tSegLine = 1;
							// Period and comma step back one cell, so they are drawn over the cell
							// of the digit before them and take no width of their own.
							dispSegNo--;
							break;
						case ",":
							tSeg = (int)num1SignPos.segComma;
							tSegLine = 1;
							dispSegNo--;
							break;
						case "-":
							tSeg = (int)num1SignPos.segNeg;
							tSegLine = 1;
							break;
						case ":":
							tSeg = (int)num1SignPos.segColon;
							tSegLine = 1;
							break;
						case "A":
							tSeg = (int)num1Pos.segA;
							tSegLine = 0;
							break;
						case "B":
							tSeg = (int)num1Pos.segB;
							tSegLine = 0;
							break;
						case "C":
							tSeg = (int)num1Pos.segC;
							tSegLine = 0;
							break;
						case "D":
							tSeg = (int)num1Pos.segD;
							tSegLine = 0;
							break;
						case "E":
							tSeg = (int)num1Pos.segE;
							tSegLine = 0;
							break;
						case "F":
							tSeg = (int)num1Pos.segF;
							tSegLine = 0;
							break;
						default:
							// Digits 0 to 9 use their own value as the glyph column on row 0.
							tSeg = int.Parse(tChar);
							tSegLine = 0;
							break;
					}

					g.DrawImage(num1Image,
							   new Rectangle(drawAreaPoint[(int)panelArea.disp].X + (dispSegNo * num1Width),
											drawAreaPoint[(int)panelArea.disp].Y,
											num1Width,
											num1Height),
							   num1PosX[tSeg],
							   num1PosY[tSegLine],
							   num1Width,
							   num1Height,
							   GraphicsUnit.Pixel,
							   num1Color);
					dispSegNo++;
				}
			}
			else
			{
				g.DrawImage(num1Image,
						   new Rectangle(drawAreaPoint[(int)panelArea.disp].X,
										drawAreaPoint[(int)panelArea.disp].Y,
										num1Image.Width,
										num1Height),
						   0,
						   num1PosY[2],
						   num1Image.Width,
						   num1Height,
						   GraphicsUnit.Pixel,
						   num1Color);
			}
		}

		/// <summary>
		/// Holds one calculator value as a decimal together with its digit text in the current
		/// base, its sign and the base. Setting reg rewrites the text, setting disp reparses the
		/// value, and setting the base redraws the text. Being a struct, every assignment between
		/// terms makes a separate copy.
		/// </summary>
		private struct calcTerm
		{
			//現在値を保持する構造体
			private decimal structReg;
			private string structDisp;
			private bool structSign;
			private radix structRadix;
			/// <summary>
			/// Strips leading zeros from the stored text, not from the argument, which is parsed as
			/// given: typing "007" stores "7" and parses 7, and a lone "0" stores "". Bin and Oct
			/// accumulate one decimal digit per character; unparseable text gives 0.
			/// </summary>
			private decimal strToDec(string str)
			{
				//文字列を数字に変換;
				decimal result = 0;
				while (structDisp.IndexOf("0") == 0)
				{
					structDisp = structDisp.Substring(1);
				}
				try
				{
					if (structRadix == radix.bin)
					{
						for (int i = 0; i < str.Length; i++)
						{
							result *= 2;
							result += decimal.Parse(str.Substring(i, 1));
						}
					}
					else if (structRadix == radix.oct)
					{
						for (int i = 0; i < str.Length; i++)
						{
							result *= 8;
							result += decimal.Parse(str.Substring(i, 1));
						}
					}
					else if (structRadix == radix.hex)
					{
						result = long.Parse(str, System.Globalization.NumberStyles.AllowHexSpecifier);
					}
					else
					{
						result = decimal.Parse(str);
					}
				}
				catch (FormatException)
				{
					result = 0;
				}
				return result;
			}

			/// <summary>
			/// Builds the text without a sign. Integer bases use the floor of the magnitude as a
			/// long, shifting off one bit (Bin) or three bits (Oct) per digit, so 6 gives "110" in
			/// Bin. Real formats 14 decimals and trims trailing zeros: 2.5 becomes "2.5" and 3
			/// becomes "3.". Zero gives "".
			/// </summary>
			private string decToStr(decimal reg)
			{
				//数字を文字列に変換;
				string tmpStr = "";
				long shiftReg = (long)Math.Floor(Math.Abs((double)reg));
				if (reg != 0)
				{
					if (structRadix == radix.bin)
					{
						while (shiftReg > 0)
						{
							tmpStr = ((shiftReg & 0x01)).ToString() + tmpStr;
							shiftReg = shiftReg >> 1;
						}
					}
					else if (structRadix == radix.oct)
					{
						while (shiftReg > 0)
						{
							tmpStr = ((shiftReg & 0x07)).ToString() + tmpStr;
							shiftReg = shiftReg >> 3;
						}
					}
					else if (structRadix == radix.hex)
					{
						tmpStr = shiftReg.ToString("X");
					}
					else if (structRadix == radix.dec)
					{
						tmpStr = shiftReg.ToString("D");
					}
					else
					{
						tmpStr = Math.Abs((double)reg).ToString("F14");
					}
					if (tmpStr.IndexOf(".") >= 0)
					{
						while (tmpStr.Length > 0 && tmpStr.LastIndexOf("0") == tmpStr.Length - 1)
						{
							tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
						}
					}
				}
				return tmpStr;
			}

			/// <summary>
			/// Changing the base keeps the value and redraws the text in the new base.
			/// </summary>
			public radix cardinalNumber
			{
				//進数の有効化
				get
				{
					return structRadix;
				}
				set
				{
					structRadix = value;
					structDisp = decToStr(structReg);
				}
			}

			public decimal reg
			{
				//レジスタ
				get
				{
					return structReg;
				}
				// The sign flag follows the value, and the text is redrawn from it.
				set
				{
					structReg = value;
					structSign = ((value < 0) ? false : true);
					structDisp = decToStr(value);
				}
			}
			/// <summary>
			/// If the text is over 15 characters, or 16 with a period after the first character,
			/// the getter turns the term into the error state: value 0, positive sign, text "Error!
			/// ". Reading it on a field therefore changes that field.
			/// </summary>
			public string disp
			{
				//バッファ
				get
				{
					int maxLength = 15;
					if (structDisp.IndexOf(".") > 0)
					{
						maxLength++;
					}
					if (structDisp.Length > maxLength)
					{
						structReg = 0;
						structSign = true;
						structDisp = "Error! ";
					}
					return structDisp;
				}
				set
				{
					structDisp = value;
					// The text carries no sign, so reg and the sign flag come out non-negative
					// until sign is set.
					structReg = strToDec(structDisp);
					structSign = true;
				}
			}
			/// <summary>
			/// The text never carries the sign; a change of sign negates the value, and setSegment
			/// adds the minus when drawing.
			/// </summary>
			public bool sign
			{
				//符号
				get
				{
					return structSign;
				}
				set
				{
					if (!(structSign == value))
					{
						structSign = value;
						structReg = decimal.Negate(structReg);
					}
				}
			}
			/// <summary>
			/// The text starts empty whatever the starting value, so a new term shows as "0." until
			/// reg or disp is set.
			/// </summary>
			public calcTerm(decimal initValue, radix initRadix)
			{
				structReg = initValue;
				structRadix = initRadix;
				structDisp = "";
				structSign = ((structReg < 0) ? false : true);
			}
		}
	}
}
