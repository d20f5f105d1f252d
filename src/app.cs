/*
 * Declares the game's shared data types: save and replay buffers nested in AppMain, the vertex
 * layout for sprite quads, a texture-atlas lookup loaded from XML, and enums for scenes, input
 * buttons, sound effects, music and player slots. UnifiedTexture.GetDictionaryTextureInfo reads an
 * XML file whose root element holds an info element and texture elements. It turns each texture
 * element into a UnifiedTextureInfo keyed by its filename attribute. Any load or parse failure
 * ends the process, so callers get either a complete dictionary or no return at all.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Audio;
using System.Collections.Generic;
using System.Xml.Linq;

namespace GREEN_ISLAND
{
	/// <summary>
	/// アプリメインクラス
	/// </summary>
	public partial class	AppMain
	{
		#region 宣言部
		public struct SaveGameData
		{
			public	int[]	savedata;
			/// <summary>
			/// The array stays null until Reset is called; each call replaces it with a new
			/// zero-filled array of SAVEBUFF ints.
			/// </summary>
			public void Reset()
			{
				savedata	= new int[SAVEBUFF];
			}
		}
		public struct ReplayGameData
		{
			public	int[]	replaydata;
			/// <summary>
			/// Discards any earlier replay and allocates a fresh zero-filled buffer of 10800 ints.
			/// </summary>
			public void Reset()
			{
				replaydata	= new int[10800];
			}
		}
		#endregion
		#region 構造体定義
		protected struct	SpritePrim
		{
			public Vertex				V0;
			public Vertex				V1;
			public Vertex				V2;
			public Vertex				V3;
		}

		protected struct	Vertex
		{
			public Short2				Position;
			public Short2				UV;
			public UByte4N				Color;	// RGBAの数値が0-255の範囲
		};
		#endregion
	}
	// 統合テクスチャの情報を格納するクラス
	public class UnifiedTextureInfo
	{
		public	int tex_x = 0, tex_y = 0, w = 0, h = 0;
		
		public UnifiedTextureInfo(int tex_x, int tex_y, int w, int h)
		{
			this.tex_x = tex_x;
			this.tex_y = tex_y;
			this.w = w;
			this.h = h;
		}
	}
	public class UnifiedTexture
	{
		public static Dictionary<string, UnifiedTextureInfo>	GetDictionaryTextureInfo( string xmlFilename )
		{
			Dictionary<string, UnifiedTextureInfo>	result	= new Dictionary<string, UnifiedTextureInfo>();
			
			try {
				XDocument document = XDocument.Load( xmlFilename );
				
				XElement root = document.Element( "root" );
				
				XElement info = root.Element("info");
				
				// The atlas size is only logged and is not stored in the result.
				int unified_w = int.Parse( info.Attribute("w").Value );
				int unified_h = int.Parse( info.Attribute("h").Value );
				Console.WriteLine( unified_w + "," + unified_h );
				
				// Descendants finds texture elements at any depth under root, not only its direct
				// children.
				foreach (XElement entry in root.Descendants("texture")) {
					Console.WriteLine( "texture "+ entry.Attribute("filename").Value );
					int tex_x = int.Parse( ( entry.Attribute("x").Value ) );
					int tex_y = int.Parse( ( entry.Attribute("y").Value ) );
					int w = int.Parse( ( entry.Attribute("w").Value ) );
					int h = int.Parse( ( entry.Attribute("h").Value ) );
					
					// A missing attribute throws a NullReferenceException, and Add throws on a
					// repeated filename; both end in the catch below.
					result.Add( entry.Attribute("filename").Value, new UnifiedTextureInfo( tex_x, tex_y, w, h ) );
				}
				
			} catch (Exception ex) {
				Console.Error.WriteLine( ex.Message );
				// Exits with code 1, so the return below runs only when parsing succeeds.
				Environment.Exit( 1 );
			}
			return	result;
		}
	}
	#region enum
	enum	DISP_SCENE
	{
		EN_SN_EXIT,
		EN_SN_TITLE,
		EN_SN_ACT,
		EN_SN_OPTION,
		EN_SN_ENDING,
		EN_SN_LOGO,
		EN_SN_STAGESELECT,
		EN_SN_DEMO,
	}
	enum	KEY
	{
		BUTTON_UP = 0,	//上
		BUTTON_DOWN,	//下
		BUTTON_LEFT,	//左
		BUTTON_RIGHT,	//右
		BUTTON_UPLEFT,	//左斜め上
		BUTTON_UPRIGHT,	//右斜め上
		BUTTON_DOWNLEFT,//左斜め下
		BUTTON_DOWNRIGHT,//右斜め下
		BUTTON_CLICK,
		BUTTON_A,		//A
		BUTTON_B,		//B
		BUTTON_X,		//X
		BUTTON_Y,		//Y
		BUTTON_L,		//L
		BUTTON_R,		//R
		BUTTON_LB,		//LB
		BUTTON_RB,		//RB
		BUTTON_START,	//START
		BUTTON_SELECT,	//SELECT
		BUTTON_VOLUP,	//VOLUP
		BUTTON_VOLDOWN,	//VOLDOWN
		BUTTON_EXIT,	//EXIT
		/// <summary>
		/// BUTTON_MAX equals 22, the number of buttons listed before it.
		/// </summary>
		BUTTON_MAX		//最大
	};
	enum	SE
	{
		EN_SE_ATK1,
		EN_SE_DAMEGE,
		EN_SE_L1,
		EN_SE_LANDING,
		EN_SE_MSG,
		EN_SE_SELECT,
		EN_SE_SW,
		EN_SE_JUMP,
		EN_SE_PAWA,
		EN_SE_PAN,
		EN_SE_MOKO,
		EN_SE_CL1,
		EN_SE_CL2,
		EN_SE_CL3,
		EN_SE_CL4,
		EN_SE_CL5,
		EN_SE_CL21,
		EN_SE_CL22,
		EN_SE_CL23,
		EN_SE_CL24,
		EN_SE_CL25,
		EN_SE_END
	};
	enum	BGM
	{
		EN_BGM_GAME01,
		EN_BGM_GAME02,
		EN_BGM_GAME03,
		EN_BGM_GAME04,
		EN_BGM_GAME05,
		EN_BGM_GAME06,
		EN_BGM_GAME07,
		EN_BGM_END
	};
	enum	PlayerIndex
	{
		One,
		Two,
		Tree,
		Four,
	}
	#endregion
}
