using System;
using XInputDotNetPure ;

/// <summary>
/// バイブレーションデータ
/// </summary>
namespace MyGame
{
	/// <summary>
	/// Both argument constructors only forward to the matching setter, so constructing with data
	/// and constructing empty then calling the setter behave the same.
	/// </summary>
	public class VibrationData
	{
		/// <summary>
		/// データ読み込み中か
		/// </summary>
		private bool isLoad = false;
		public bool IsLoadingData
		{
			get { return isLoad; }
		}

		//コンストラクタ
		public VibrationData() { }
		public VibrationData(byte[] binData)
		{
			SetData(binData);
		}
		public VibrationData(string path)
		{
			SetResourcesData(path);
		}

		/// <summary>
		/// バイナリデータからMakerの初期化
		/// </summary>
		/// <param name="binData"></param>
		public void SetData(byte[] binData)
		{
			// The loading flag is reset first, even when the input is null.
			this.isLoad = false;

			if (binData != null)
			{   
			}
			return;
		}

		/// <summary>
		/// ResourcesからデータからMakerの初期化
		/// </summary>
		/// <param name="path"></param>
		public void SetResourcesData( string path )
		{
			this.isLoad = false;

			// A null or empty path skips loading entirely.
			if( ! String.IsNullOrEmpty( path ) )
			{
			}
		}
	}		// class
}			// namepace
