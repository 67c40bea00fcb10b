/*
 * Keeps the player's graphics options as eight small indices and applies them through Unity's
 * Screen and QualitySettings APIs, with Win32 calls for display size and window handling. The
 * lazily built singleton fills each row's labels from localised text, builds the resolution list
 * from the desktop size, and applies the defaults at once. Menu code reads a label with
 * GetItemName and steps a choice with ChangeIndex, and each change reapplies every option through
 * Set. Save and Load persist the indices as an encrypted comma list; Load changes only the
 * indices, so Refresh must follow to apply them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class QualitySetting
{
	private static QualitySetting instance;

	//----------------------------------------------------------------------
	//	Singleton Class
	//----------------------------------------------------------------------
	public static QualitySetting Instance
	{
		get
		{
			// First access runs the constructor, which reads GlobalWork's localisation text and
			// calls Set, so it must not happen before GlobalWork is ready.
			if( instance == null )
			{
				instance = new QualitySetting();
			}
			return instance;
		}
	}

	//----------------------------------------------------------------------
	//	変数
	//----------------------------------------------------------------------
	private string fileName = "Setting/quality.setting";

	private GlobalWork gWork;

	/// <summary>
	/// Candidate resolutions, largest first; the width and height tables are read in pairs by index
	/// and must stay the same length.
	/// </summary>
	private static readonly int[] screenWidthValue =
	{
		3840,
		2560,
		1920,
		1600,
		1280,
	};

	private static readonly int[] screenHeightValue =
	{
		2160,
		1440,
		1080,
		900,
		720,
	};

	/// <summary>
	/// Sample counts chosen by statusNo[4]: index 0 gives 8, 1 gives 4, 2 gives 2, in the same
	/// order as the row 4 labels.
	/// </summary>
	private static readonly int[] antialiasingValue =
	{
		8,
		4,
		2,
	};

	/// <summary>
	/// Resolutions kept for this display, filled by the constructor; statusNo[0] indexes these
	/// lists, not the full tables above.
	/// </summary>
	static List<int> _screenWidthValue = new List<int>();
	static List<int> _screenHeightValue = new List<int>();

	/// <summary>
	/// Label lists per option row; the row order fixes what each statusNo slot means: 0 resolution,
	/// 1 screen mode, 2 vertical sync, 3 textures, 4 antialiasing, 5 ambient occlusion, 6 depth of
	/// field, 7 vignette. The constructor replaces every row.
	/// </summary>
	private List<List<string>> itemName = new List<List<string>>()
	{
		new List<string>(){ "*****x*****" },
		new List<string>(){ "フルスクリーン", "ウィンドウ", "ボーダーレス" },
		new List<string>(){ "OFF", "ON" },
		new List<string>(){ "高い", "普通", "低い" },
		new List<string>(){ "x8", "x4", "x2" },
		new List<string>(){ "OFF", "ON" },
		new List<string>(){ "OFF", "ON" },
		new List<string>(){ "OFF", "ON" },
	};

	/// <summary>
	/// Selected index for each itemName row, the only state that is saved, loaded and applied; each
	/// value must stay below its row's label count.
	/// </summary>
	private int[] statusNo = new int[]
	{
		( 4 ),
		( 1 ),
		( 1 ),
		( 0 ),
		( 1 ),
		( 1 ),
		( 1 ),
		( 1 )
	};

	//----------------------------------------------------------------------
	//	項目数
	//----------------------------------------------------------------------
	public int ItemMax
	{
		get
		{
			return itemName.Count;
		}
	}
	//----------------------------------------------------------------------
	//	フルスクリーンフラグ
	//----------------------------------------------------------------------
	public bool IsFullScreen
	{
		get
		{
			// statusNo[1] follows the mode table in Set: 0 exclusive full screen, 1 windowed, 2
			// borderless full-screen window.
			return statusNo[1] == 0;
		}
	}

	//----------------------------------------------------------------------
	//	フルスクリーンウィンドウフラグ
	//----------------------------------------------------------------------
	public bool IsFullScreenWindow
	{
		get
		{
			return statusNo[1] == 2;
		}
	}

	//----------------------------------------------------------------------
	//	ウィンドウフラグ
	//----------------------------------------------------------------------
	public bool IsWindowScreen
	{
		get
		{
			return statusNo[1] == 1;
		}
	}

	//----------------------------------------------------------------------
	//	アンチエイリアシング
	//----------------------------------------------------------------------
	public int AntialiasingNo
	{
		get
		{
			// The default statusNo[4] of 1 gives 4 samples.
			return antialiasingValue[statusNo[4]];
		}
	}

	//----------------------------------------------------------------------
	//	アンビエントオクルージョン
	//----------------------------------------------------------------------
	public bool IsSsao
	{
		get
		{
			return statusNo[5] != 0;
		}
	}

	//----------------------------------------------------------------------
	//	ビネットフラグ
	//----------------------------------------------------------------------
	public bool IsVignette
	{
		get
		{
			return statusNo[7] != 0;
		}
	}

	//----------------------------------------------------------------------
	//	被写界深度フラグ
	//----------------------------------------------------------------------
	public bool IsDOF
	{
		get
		{
			return statusNo[6] != 0;
		}
	} 

	//----------------------------------------------------------------------
	//	解像度
	//----------------------------------------------------------------------
	public Vector2 Resolution
	{
		get
		{
			// Reads the filtered lists, so it depends on the constructor; e.g. on a 1920x1080
			// desktop index 2 gives 1280x720.
			return new Vector2( _screenWidthValue[statusNo[0]], _screenHeightValue[statusNo[0]] );
		}	
	}

	//----------------------------------------------------------------------
	//	コンストラクタ処理
	//----------------------------------------------------------------------
	private QualitySetting()
	{
		gWork = SingletonMonoBehaviour<GlobalWork>.Instance;

		//	解像度
		itemName[0].Clear();
		_screenWidthValue.Clear();
		_screenHeightValue.Clear();

		// Primary display size in pixels; only table entries that fit inside it are offered.
		int screenWidth  = GetSystemMetrics( SM_CXSCREEN );
		int screenHeight = GetSystemMetrics( SM_CYSCREEN );

		for( int i = 0; i < screenWidthValue.Length; i++ )
		{
			// The last, smallest entry is always kept even if it does not fit, so the list is
			// never empty. Example: on 1920x1080 the 3840 and 2560 entries fail, leaving
			// 1920x1080, 1600x900 and 1280x720.
			if( ( screenWidthValue[i] <= screenWidth && screenHeightValue[i] <= screenHeight ) || i == ( screenWidthValue.Length - 1 ) )
			{
				itemName[0].Add( screenWidthValue[i] + "x" + screenHeightValue[i] );
				_screenWidthValue.Add( screenWidthValue[i] );
				_screenHeightValue.Add( screenHeightValue[i] );
			}
		}
		// Defaults to the last, smallest kept resolution; in the example above index 2, 1280x720.
		statusNo[0] = itemName[0].Count - 1;

		//	画面モード
		itemName[1].Clear();
		// These labels must stay in the order of the mode table in Set, since the selected index
		// is passed through it.
		itemName[1].Add(gWork.localKingText.GetLocaliseText("UI_SYS_239", (int)gWork.language)     as string); 
		itemName[1].Add(gWork.localKingText.GetLocaliseText("UI_SYS_240", (int)gWork.language)     as string);
		itemName[1].Add(gWork.localKingText.GetLocaliseText("UI_SYS_241", (int)gWork.language)     as string);

		//	垂直同期
		itemName[2].Clear();
		// Index 0 of this row becomes vSyncCount 0 in Set and index 1 becomes 1; the same two keys
		// in the same order label rows 5 to 7.
		itemName[2].Add(gWork.localKingText.GetLocaliseText("UI_SYS_221", (int)gWork.language)     as string);
		itemName[2].Add(gWork.localKingText.GetLocaliseText("UI_SYS_220", (int)gWork.language)     as string);

		//	テクスチャ
		itemName[3].Clear();
		itemName[3].Add(gWork.localKingText.GetLocaliseText("UI_SYS_217", (int)gWork.language)     as string);
		itemName[3].Add(gWork.localKingText.GetLocaliseText("UI_SYS_218", (int)gWork.language)     as string);
		itemName[3].Add(gWork.localKingText.GetLocaliseText("UI_SYS_219", (int)gWork.language)     as string);

		//	アンチエイリアシング
		itemName[4].Clear();
		itemName[4].Add(gWork.localKingText.GetLocaliseText("UI_SYS_225", (int)gWork.language)     as string);
		itemName[4].Add(gWork.localKingText.GetLocaliseText("UI_SYS_226", (int)gWork.language)     as string);
		itemName[4].Add(gWork.localKingText.GetLocaliseText("UI_SYS_227", (int)gWork.language)     as string);

		//	アンビエントオクルージョン
		itemName[5].Clear();
		itemName[5].Add(gWork.localKingText.GetLocaliseText("UI_SYS_221", (int)gWork.language)     as string);
		itemName[5].Add(gWork.localKingText.GetLocaliseText("UI_SYS_220", (int)gWork.language)     as string);

		//	被写界深度
		itemName[6].Clear();
		itemName[6].Add(gWork.localKingText.GetLocaliseText("UI_SYS_221", (int)gWork.language)     as string);
		itemName[6].Add(gWork.localKingText.GetLocaliseText("UI_SYS_220", (int)gWork.language)     as string);

		//	ビネット
		itemName[7].Clear();
		itemName[7].Add(gWork.localKingText.GetLocaliseText("UI_SYS_221", (int)gWork.language)     as string);
		itemName[7].Add(gWork.localKingText.GetLocaliseText("UI_SYS_220", (int)gWork.language)     as string);

		// 垂直同期ONの場合はただどのPC環境でも60FPSになるように強制する	
		if( QualitySettings.vSyncCount > 0 )
		{
			Application.targetFrameRate = 60;
		}
		// 垂直同期OFFの場合はPCの限界値まで１フレーム最低限で回す。
		else
		{
			// 0 の状態だとアニメーションの処理が狂う
			// -1 で無限にしよう
			Application.targetFrameRate = -1;
		}

		// Applies the defaults, including the smallest resolution, as soon as the singleton is
		// created.
		Set();
	}


	//----------------------------------------------------------------------
	//	ウィンドウモードに変更
	//----------------------------------------------------------------------
	public void SetWindowMode()
	{
		// Index 1 is windowed in Set's mode table.
		statusNo[1] = 1;
		Set();
	}

	//----------------------------------------------------------------------
	//	ウィンドウモードに変更
	//----------------------------------------------------------------------
	public void SetWindowMode(int no)
	{
		// No range check here: no must be 0, 1 or 2, since Set uses it to index the three-entry
		// mode table.
		statusNo[1] = no;
		Set();
	}

	//----------------------------------------------------------------------
	//	もう一度設定を反映させる
	//----------------------------------------------------------------------

	public void Refresh()
	{
		// Reapplies all current indices, e.g. after Load, which only updates them.
		Set();
	}



	//----------------------------------------------------------------------
	//	指定された項目のインデックスを変更
	//----------------------------------------------------------------------
	public void ChangeIndex( int line, int AddIndex )
	{
		// Wraps forward by modulo; with three labels, index 2 plus 1 gives 0. C# % keeps the sign,
		// so 0 minus 1 gives -1, handled below.
		statusNo[line] = ( statusNo[line] + AddIndex ) % itemName[line].Count;
		if( statusNo[line] < 0 )
		{
			// A negative result goes to the last label, so stepping back from 0 lands on 2 of
			// three.
			statusNo[line] = itemName[line].Count - 1;
		}
		Set();
	}

	//----------------------------------------------------------------------
	//	項目名取得
	//----------------------------------------------------------------------
	public string GetItemName( int line )
	{
		return itemName[line][statusNo[line]];
	}

	//----------------------------------------------------------------------
	//	セーブ
	//----------------------------------------------------------------------
	public void Save()
	{
		// Builds a comma list with a trailing comma, e.g. "2,1,1,0,1,1,1,1,", which Load relies on
		// when it skips the last split element.
		string save = string.Empty;

		for( int i = 0; i < statusNo.Length; i++ )
		{
			save += statusNo[i] + ",";
		}

		// The encrypted text is written as UTF-8 bytes under the temporary save path; Load undoes
		// these steps in reverse order.
		string data = Crypt.Encrypt(save);

		//	バイナリに変換
		byte [] DataBuffer = System.Text.Encoding.GetEncoding( "utf-8" ).GetBytes( data );

		FileManager.Instance.Write( FileManager.SaveTemporaryPath
			, fileName
			, DataBuffer
			, 0
			, 0
			, 0 );
	}

	//----------------------------------------------------------------------
	//	ロード
	//----------------------------------------------------------------------
	public void Load()
	{
		byte[] fileBuf = FileManager.Instance.Read( FileManager.SaveTemporaryPath, fileName, 0, 0 );		//	初期化準備ファイルの読み込み
		// With no file the current indices stay as they are.
		if( fileBuf != null ) 
		{
			string fileText =  System.Text.Encoding.UTF8.GetString( fileBuf );
			string data = Crypt.Decrypt( fileText );

			// The trailing comma leaves an empty last element, which the loop bound excludes.
			string[] split = data.Split( new char[] {','} );

			for( int i = 0; i < ( split.Length - 1 ); i++ )
			{
				if( !string.IsNullOrEmpty( split[i] ) )
				{
					// Each value is clamped into its row's label range; e.g. a saved resolution
					// index 3 on a display with three resolutions becomes 2. int.Parse throws on
					// non-numeric text.
					statusNo[i] = Mathf.Clamp( int.Parse( split[i] ), 0, itemName[i].Count - 1 );
				}
			}
		}

		if( statusNo[0] >= itemName.Count )
		{
			statusNo[0] = 0;
		}	
		// Falls back to index 1, 4 samples, when the index is past the sample table.
		if( statusNo[4] >= antialiasingValue.Length )
		{
			statusNo[4] = 1;
		}
	}


	//----------------------------------------------------------------------
	//	各オプション設定をみて変更する処理
	//----------------------------------------------------------------------
	private void Set()
	{
		// Order must match the screen-mode labels, since statusNo[1] indexes it.
		FullScreenMode[] fullScreenMode =
		{
			FullScreenMode.ExclusiveFullScreen,	// 通常フルスクリーン
			FullScreenMode.Windowed,			// ウィンドウ
			FullScreenMode.FullScreenWindow		// ボーダーレス
		};

		// Walks rows from last to first, so antialiasing and textures are applied before
		// resolution; rows 1 and 2 are applied inside case 0, and rows 5 to 7 only through the
		// properties.
		for( int i = statusNo.Length - 1; i >= 0; i-- )
		{
			switch( i )
			{
				case 0:
				{
					if (statusNo[1] == 1)
					{
						// Windowed uses the bool overload with full screen false; both calls
						// request a 60 Hz refresh rate.
						Screen.SetResolution(_screenWidthValue[statusNo[0]], _screenHeightValue[statusNo[0]], false, 60);
					}
					else
					{
						Screen.SetResolution(_screenWidthValue[statusNo[0]], _screenHeightValue[statusNo[0]], fullScreenMode[statusNo[1]], 60);
					}

					// Row 2 index 0 or 1 becomes vSyncCount 0 or 1, and the frame-rate target is
					// set to 60 either way.
					QualitySettings.vSyncCount = statusNo[2];
					Application.targetFrameRate = 60;
					break;
				}
				// テクスチャ
				case 3:
				{
					// QualitySettings
					QualitySettings.masterTextureLimit = 0;
					// With the texture limit of 0 above, the same values are applied for every row
					// 3 index.
					QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
					break;
				}
				// アンチエイリアシング
				case 4:
				{
					// QualitySettings
					QualitySettings.antiAliasing = antialiasingValue[statusNo[i]];
					break;
				}
			}
		}
	}


	[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
	private static extern System.IntPtr SetWindowLong(System.IntPtr hwnd, int _nIndex, int dwNewLong);

	private const uint SWP_SHOWWINDOW = 0x0040;

	[DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
	private static extern System.IntPtr GetForegroundWindow();


	/// <summary>
	/// Sequential layout matches the Win32 RECT so SystemParametersInfo can fill it by reference.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}


	/// <summary>
	/// Handle cached by HandleInit and read by IsMinimize and the parameterless IsWindowVisible; it
	/// stays zero until HandleInit finds a window.
	/// </summary>
	static System.IntPtr hWnd = System.IntPtr.Zero;
	const int GWL_STYLE = -16;
    const int WS_CHILD = 0x40000000;
    const int WS_BORDER = 0x00800000;
	const int WS_BORDERLESS = 0x1;
    const int WS_DLGFRAME = 0x00400000;
    const int WS_CAPTION = WS_BORDER | WS_DLGFRAME;
    const int WS_MINIMIZEBOX = 0x00020000;
    const int WS_MAXIMIZEBOX = 0x00010000;
    const int WS_THICKFRAME = 0x00040000;
    const int WS_MINIMIZE = 0x20000000;
    const int WS_TILEDWINDOW = 0x00C70000;

	const int SM_CXSCREEN = 0;
    const int SM_CYSCREEN = 1;
    const int SM_CXMAXIMIZED = 61;
    const int SM_CYMAXIMIZED = 62;
    const int SM_CXFIXEDFRAME = 7;
    const int SM_CYFIXEDFRAME = 8;
    const int SM_CXEDGE = 45;
    const int SM_CYEDGE = 46;
    const int SM_CYCAPTION = 4;

    const uint SPI_GETWORKAREA = 48;

		/// <summary>
		/// Size left for a window: the desktop work area, or the full screen size if that query
		/// fails, minus one edge width and the edge plus caption height. E.g. a 1920x1040 work area
		/// with edges of 2 and a caption of 23 gives 1918x1015.
		/// </summary>
		static void GetWindowModeDisplaySize(
			out int width,
			out int height)
		{
			RECT	rect;
			rect = new RECT();
			if (SystemParametersInfo(SPI_GETWORKAREA,0,ref rect,0))
			{
				width = rect.Right - rect.Left;
				height = rect.Bottom - rect.Top;
			}
			else
			{
				width = GetSystemMetrics(SM_CXSCREEN);
				height = GetSystemMetrics(SM_CYSCREEN);
			}
			width -= GetSystemMetrics (SM_CXEDGE);
			height -= (GetSystemMetrics(SM_CYEDGE) + GetSystemMetrics(SM_CYCAPTION));
		}


		[DllImport("User32", EntryPoint = "GetSystemMetrics")]
    	public static extern int GetSystemMetrics(int nIndex);
   		[DllImport("User32.dll", EntryPoint = "SystemParametersInfo")]
    	static extern bool SystemParametersInfo(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);
   		
		[DllImport("User32.dll", EntryPoint = "SystemParametersInfo")]
    	static extern bool SystemParametersInfo(uint uiAction, uint uiParam, ref RECT pvParam, uint fWinIni);
    	
		[DllImport("User32.Dll", EntryPoint = "SetWindowText")]
		public static extern void SetWindowText(System.IntPtr hwnd,string text);   		
		[DllImport("User32.Dll", EntryPoint = "SetWindowTextW")]
		public static extern void SetWindowTextW(	System.IntPtr hwnd, string text);   		
		/// <summary>
		/// Retitles whichever window is in the foreground at the time of the call.
		/// </summary>
		public static void SetWindowTitle(string name)
		{
			SetWindowText( GetForegroundWindow(), name);
		}

		[DllImport("user32.dll", EntryPoint="IsWindowVisible")]
		public static extern int IsWindowVisible(System.IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint="IsWindowEnabled")]
		public static extern int IsWindowEnabled(System.IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint="FindWindow")]
		public static extern System.IntPtr FindWindow(
						string lpszClass, 
						string lpszTitle); // ウィンドウのタイトル 
		/// <summary>
		/// Looks the window up by exact title and caches the handle; returns false and caches zero
		/// when none matches.
		/// </summary>
		public static bool HandleInit(string title)
		{
			hWnd = FindWindow(null, title); 
			return hWnd != System.IntPtr.Zero;
		}
		/// <summary>
		/// Same lookup without caching: true when a top-level window has that title.
		/// </summary>
		public static bool IsActive(string title)
		{
			System.IntPtr hWnd;
			hWnd = FindWindow(null, title); 
			return hWnd != System.IntPtr.Zero;
		}
		[DllImport("user32.dll", EntryPoint="EnableWindow")]
		public static extern bool EnableWindow(System.IntPtr hWnd, bool bEnable);
		/// <summary>
		/// Returns IsWindowEnabled for the cached handle, nonzero when enabled; HandleInit must run
		/// first.
		/// </summary>
		public static int IsWindowVisible()
		{
			int ret;
			ret = IsWindowEnabled(hWnd);
			return ret;
		}
		public static bool IsMinimize()
		{
			bool bRet = false;
			long	pStyle;
			// Tests the minimized bit of the cached window's style.
			pStyle = GetWindowLong(hWnd, GWL_STYLE);
			if ((pStyle & WS_MINIMIZE) != 0) 
			{
				bRet = true;
			}
			return bRet;
		}
	
		
    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    static extern bool SetWindowPos(
        System.IntPtr hWnd,
        int hWndInsertAfter,
        int X,
        int Y,
        int cx,
        int cy,
        uint uFlags);
    [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
    static extern long GetWindowLong(
        System.IntPtr hwnd,
        int _nIndex);

		// CreateWindow
		//   引数 : ウィンドウ位置X, ウィンドウ位置Y, 横サイズ, 縦サイズ, ボーダー描画フラグ
		public static void CreateWindow(int x, int y, int width, int height, bool borderless)
		{
			// Unity first switches to windowed at the requested size; the Win32 calls then restyle
			// and place the foreground window.
			Screen.SetResolution(width, height, false);

			// Borderless ignores the given position and size and covers the whole primary screen
			// from its top-left corner.
			if (borderless)
        	{
	            x = 0;
	            y = 0;
	            width = GetSystemMetrics(SM_CXSCREEN);
	            height = GetSystemMetrics(SM_CYSCREEN);

				SetWindowLong(GetForegroundWindow(), GWL_STYLE, WS_BORDERLESS); /*ボーダーレスに変更*/
        	}
        	else
        	{
	            /* サイズ変更可, 壁付き, タイトル付き, 最大化・最小化ボタン付き*/
				SetWindowLong(GetForegroundWindow(), GWL_STYLE, WS_TILEDWINDOW);
			}

			// Applies the final position and size and shows the window; an insert-after of 0
			// places it at the top of the z-order.
			bool ret = SetWindowPos(GetForegroundWindow(), 0, x, y, width, height, SWP_SHOWWINDOW); /*ウィンドウの位置とサイズを変更*/
		}
}
