/*
 * Runs a 2D game on the Sce.PlayStation.Core platform as a single static partial class whose
 * fields hold all shared state: graphics, sprite batching, input, sound, scenes, save flags and
 * level data. Main calls Initialize once, then loops forever through SystemEvents.CheckEvents,
 * Update and Render. Update first turns queued sound requests into playback, then swaps scenes if
 * Set_Scene asked for it: it releases the old scene and initializes the new one before any input
 * is handled. It then dispatches to the current scene's input handler. Render clears the screen,
 * draws the current scene and its frame border, flushes batched sprites, presents the frame and
 * updates timing and FPS figures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
using System.IO;
using System.Diagnostics;

namespace GREEN_ISLAND {
    public partial class AppMain {

		// for 2d
		private const int BMPBUFF_MAX   =256;
	    /// <summary>
	    /// Sizes the per-slot sound arrays: SE_MAX sets the length of soundEffect_se, instance_se
	    /// and seplay_request, so valid SE slots run from 0 to 31.
	    /// </summary>
	    private const int BGM_MAX       =16;
	    private const int SE_MAX        =32;
	    /// <summary>
	    /// Upper bound on sprites per batch; it sizes each vertex buffer (2500*4 = 10000 vertices,
	    /// 2500*6 = 15000 indices) and m_spritePrimBuffer.
	    /// </summary>
	    private const int maxNumOfSprite=2500;

	    private const int VERTEX_NUM_PER_SPRITE=4; //ひとつの四角の頂点数
	    private const int VERTEX_SIZE_PER_SPRITE=12; //ひとつの四角の頂点バッファサイズ
        private const int TEXCOORD_SIZE_PER_SPRITE=8; //ひとつの四角のテクスチャ座標サイズ
        private const int COLOR_SIZE_PER_SPRITE=16; //ひとつの四角のカラーサイズ
	    private const int INDEX_SIZE_PER_SPRITE=6; //ひとつの四角のインデックスデータサイズ
        /// <summary>
        /// The one graphics context, created in Initialize at 960x544; every draw and the buffer
        /// swap go through it.
        /// </summary>
        static GraphicsContext graphics;

        /// <summary>
        /// Length of gameflag, gameflag2 and target_save, so flag indices must stay below 1024.
        /// </summary>
        const int SAVEBUFF=1024;


		const int g_DebugAllStage=0;
		const int g_DebugDisp=0;
		const int g_DebugStageProduction=0;

		private static int[] Sintable = new int[1024];
        private static int[] AtanTable = new int[1025];
        private static Random rand;
		protected static bool drawDebugString=false;
	    /// <summary>
	    /// Three per-button arrays indexed by KEY, each with BUTTON_MAX entries; Initialize zeroes
	    /// all three before the first frame.
	    /// </summary>
	    private static int[] key_eventPress = new int[(int)KEY.BUTTON_MAX];
        private static int[] key_eventPress_old = new int[(int)KEY.BUTTON_MAX];
        private static int[] key_eventPush = new int[(int)KEY.BUTTON_MAX];

		/// <summary>
		/// Texture slots indexed by bitmap number (0..255); LoadBitmap replaces a slot, and Render
		/// binds SpriteTexture[oldtexid] when it flushes the batch.
		/// </summary>
		private static Texture2D[] SpriteTexture = new Texture2D[BMPBUFF_MAX];

		/// <summary>
		/// Screen offset of the play area, set from DISPLY_X_OFFSET and DISPLY_Y_OFFSET in
		/// Initialize.
		/// </summary>
		private static int disp_offset_x;
		private static int disp_offset_y;

		/// <summary>
		/// Real framebuffer size; the 640x480 area below is centred in it by the offsets:
		/// 160+640+160 = 960 and 32+480+32 = 544.
		/// </summary>
		const int DISPLY_WIDTH2=960;
	    const int DISPLY_HEIGHT2=544;

		const int DISPLY_WIDTH=640;
	    const int DISPLY_HEIGHT=480;
	    const int DISPLY_X_OFFSET=160;
	    const int DISPLY_Y_OFFSET=32;

		/// <summary>
		/// Started in Initialize; its ticks fill the time[] stamps and drive CalculateFPS.
		/// </summary>
		private static Stopwatch stopwatch;
		/// <summary>
		/// time holds tick stamps taken during the current frame, and preTime holds a copy of the
		/// previous frame's stamps; timePercent has 29 entries, one for each gap between
		/// neighbouring stamps.
		/// </summary>
		private static int[] time = new int[30];
        private static int[] preTime = new int[30];
        private static float[] timePercent = new float[29];
        private static int frameCounter;
        private static int preSecondTicks;
        private static float fps;
        private static int render_num;
        private const int pinSize=30;// 当たり

		private static bool lang_jp;
		private static bool ok_button_maru;
        
		private static int managedMemoryUsage;

		/// <summary>
		/// Texture slot of the sprites batched so far and the count of queued batch entries;
		/// PlayDataCount zeroes vidx each frame, and Render flushes only when vidx is above zero.
		/// </summary>
		private static int oldtexid;
		private static int vidx;

		/// <summary>
		/// One SpritePrim per possible sprite, allocated in Initialize with maxNumOfSprite entries.
		/// </summary>
		private static SpritePrim[] m_spritePrimBuffer;
		/// <summary>
		/// Two vertex buffers, each given the same quad index pattern in Initialize.
		/// </summary>
		private static VertexBuffer[] m_vertexBuffer = new VertexBuffer[2];

		private static UByte4N _color = new UByte4N(1.0f, 1.0f, 1.0f, 1.0f);
        /// <summary>
        /// World-view-projection matrix built once in Initialize; it maps pixel coordinates to clip
        /// space with the origin at the top left.
        /// </summary>
        protected static Matrix4 m_wvp;
        protected static int[] m_primCount = new int[2];
        protected static int m_index;
        protected static ShaderProgram m_ShaderProgram;

		/// <summary>
		/// Dictionaries built from the boot1.xml and boot2.xml layout files in LoadContent.
		/// </summary>
		private static Dictionary<String, UnifiedTextureInfo> packTextur_info1;
		private static Dictionary<String, UnifiedTextureInfo> packTextur_info2;

		//Sound 
		private static Bgm soundEffect_bgm;		//背景音楽 便宜上、聴かせるmp3 で作る、かつループ対応＆ボリューム調整済みのものだけにする
		private static BgmPlayer instance_bgm;	//背景音楽再生用
		private static Sound[] soundEffect_se = new Sound[SE_MAX];	//疑似効果音 便宜上、すべてwav で作る
		private static SoundPlayer[] instance_se = new SoundPlayer[SE_MAX];	//疑似効果音再生用

	    /// <summary>
	    /// Volume starts at 64 and is copied into gameflag[60], which the Y and A handling in
	    /// PlayDataCount keeps between 0 and 128.
	    /// </summary>
	    private static int Volume;
	    private static int MasterVolume;

		/// <summary>
		/// -1 means no BGM request is pending; PlayDataCount plays instance_bgm for any other value
		/// and then resets it to -1.
		/// </summary>
		private static int bgmplay_request;
        /// <summary>
        /// A nonzero entry asks PlayDataCount to play that SE slot once on the next Update; the
        /// entry is cleared even when the slot has no player.
        /// </summary>
        private static int[] seplay_request = new int[SE_MAX];
		const int atk_rr1=5;

		const int arm_speed=10;
		const int arm_renge_max=100;
		const int arm_renge_min=26;

		private const int BUBBLE_SPEED=4;
		private const int PSHOT_MAX=5;
		private const int PSHOT_TUBO_MAX=10;

        private static PlayerIndex controllingPlayer;

	    private static bool inputinit;
        private static bool isstartinit;

		/// <summary>
		/// Shared flag store. In this file, slots 8 and 9 hold button codes passed to IsPushKey,
		/// slot 60 holds the volume, and slots 107 to 110 hold the play-time clock.
		/// </summary>
		private static int[] gameflag = new int[SAVEBUFF];
        private static int[] gameflag2 = new int[SAVEBUFF];

		/// <summary>
		/// Scene numbers used by every switch here: 1 title, 2 act, 3 option, 4 ending, 5 logo, 6
		/// stage select, 7 demo.
		/// </summary>
		private static int g_scene;
		private static int g_old_scene;
		/// <summary>
		/// Set by Set_Scene and cleared by Update after release and init; while it is true, Render
		/// skips scene drawing.
		/// </summary>
		private static bool g_scene_chage;

		private static bool GameSaveRequested;
        private static int[] replaysave_req = new int[51];
        private static string playerName;

		private static bool GameExit;
	
		// Resouce Directory
		private static Hashtable ResData = new Hashtable();

		// Save Data
		private static Hashtable SaveDataHashtable;


		private static int scene_exit;
		
		private static int demo;
		private static int demo2;
		private static int mode;
		private static int[] a = new int[2];
        private static int[] b = new int[1];
        private static int caslanm;
		private static int uracount;
		
		

		private static int title_no;
		private static int ag;		
		private static int[] selct = new int[16];

		private static int[] bak_scl = new int[1];
		private static int[] bak_count = new int[1];
		
		private static int[] tolal_time = new int[4];
		private static int[] tolal_time2 = new int[4];
		private static int[] tolal_time3 = new int[4];
		private static int[] target_save = new int[SAVEBUFF];

		private static int[] demo_end = new int[2];
		private static int end_type;
		private static int[] csl = new int[2];
		private static int sn;
		
		private static int[] item_data = {32, 50, 12};
		private static int[] enm_data = {32, 50, 30};
		
		private static int[] MapInfo = {20, 75, 640, 2400};
		
		// マップ関連
		private static int[] char_size = {32, 32, 10, 22, 8};
		private static int[] player = new int[34];
		private static int dp_x,dp_y;
		private static int dp_x2;
		private static int[] demo_act = new int[5];
		// マップ関連
		//enemy
		
		private static int[] map1 = new int[1521];private static int[] map2 = new int[1500];
		
		
		private static int[] mapfile = new int[1500];

		// マップ関連
		private static int[] map_data = new int[21];
		
		// マップ関連以外
		private static int bak_cnt = 0,bak_alldrow=0;
		
		private static int d_x,d_y,kamera,next_px,next_py;
		private static int map_rot_info;
		
		// プレイヤーデータ
		private static int stage,secretitemget;private static int[] pshot = new int[500];private static int[] pshotf = new int[400];private static int[] pshotf2 = new int[800];
        private static int[] pmshot = new int[800];
        private static int[] pjumpf = new int[100];
		// ショットデータ
		
		private static int[] item = new int[item_data[1] * item_data[2]];
		private static int[] item_wk = new int[501];

		// 敵
		private static int[] enemy = new int[enm_data[1] * enm_data[2]];
        private static int[] mgc_e = new int[200];
        private static int[] p_ef = new int[1];
        private static int[] kane = new int[200];
		private static int Jump_counts;
		
		private static int snack_count,all_snack_count;
		
		
		private static int[] save_data = new int[512];

		private static int[] test = new int[2];

		// Layer表示用データ
		private static int[] rayer = new int[3];
		private static int[] play_time = new int[5];
		// リプレイ関連
		private static int[] replay = new int[10801];
		private static int replay_time;
		private static int replay_time_MAX;
	    private static int[] replay_load_key = new int[10];
        private static int replay_file_name;
        private static int replay_save_flag;
		// 連続ジャンプを防止する
		private static int[] rrkey = new int[5];
		private static int one_event;
		private static int[] bgm_fead_buff = new int[4];

        private static int xrotwork;
        private static int yrotwork;

		private static int[] replay_0_1;
		private static int[] target;
		
		// CUSTMIZER_RESOURCE
		private static int[] resdata_0_1_1_map;
		private static int[] resdata_0_2_1_map;
		private static int[] resdata_0_e1_1_map;
		private static int[] resdata_0_i1_1_map;
		private static int[] resdata_1_1_1_map;
		private static int[] resdata_1_1_10_map;
		private static int[] resdata_1_1_11_map;
		private static int[] resdata_1_1_12_map;
		private static int[] resdata_1_1_13_map;
		private static int[] resdata_1_1_14_map;
		private static int[] resdata_1_1_15_map;
		private static int[] resdata_1_1_16_map;
		private static int[] resdata_1_1_17_map;
		private static int[] resdata_1_1_18_map;
		private static int[] resdata_1_1_19_map;
		private static int[] resdata_1_1_2_map;
		private static int[] resdata_1_1_20_map;
		private static int[] resdata_1_1_21_map;
		private static int[] resdata_1_1_22_map;
		private static int[] resdata_1_1_23_map;
		private static int[] resdata_1_1_24_map;
		private static int[] resdata_1_1_25_map;
		private static int[] resdata_1_1_26_map;
		private static int[] resdata_1_1_27_map;
		private static int[] resdata_1_1_28_map;
		private static int[] resdata_1_1_29_map;
		private static int[] resdata_1_1_3_map;
		private static int[] resdata_1_1_30_map;
		private static int[] resdata_1_1_31_map;
		private static int[] resdata_1_1_32_map;
		private static int[] resdata_1_1_33_map;
		private static int[] resdata_1_1_34_map;
		private static int[] resdata_1_1_35_map;
		private static int[] resdata_1_1_36_map;
		private static int[] resdata_1_1_37_map;
		private static int[] resdata_1_1_38_map;
		private static int[] resdata_1_1_39_map;
		private static int[] resdata_1_1_4_map;
		private static int[] resdata_1_1_40_map;
		private static int[] resdata_1_1_41_map;
		private static int[] resdata_1_1_42_map;
		private static int[] resdata_1_1_43_map;
		private static int[] resdata_1_1_44_map;
		private static int[] resdata_1_1_45_map;
		private static int[] resdata_1_1_46_map;
		private static int[] resdata_1_1_47_map;
		private static int[] resdata_1_1_48_map;
		private static int[] resdata_1_1_49_map;
		private static int[] resdata_1_1_5_map;
		private static int[] resdata_1_1_50_map;
		private static int[] resdata_1_1_6_map;
		private static int[] resdata_1_1_7_map;
		private static int[] resdata_1_1_8_map;
		private static int[] resdata_1_1_9_map;
		private static int[] resdata_1_2_1_map;
		private static int[] resdata_1_2_10_map;
		private static int[] resdata_1_2_11_map;
		private static int[] resdata_1_2_12_map;
		private static int[] resdata_1_2_13_map;
		private static int[] resdata_1_2_14_map;
		private static int[] resdata_1_2_15_map;
		private static int[] resdata_1_2_16_map;
		private static int[] resdata_1_2_17_map;
		private static int[] resdata_1_2_18_map;
		private static int[] resdata_1_2_19_map;
		private static int[] resdata_1_2_2_map;
		private static int[] resdata_1_2_20_map;
		private static int[] resdata_1_2_21_map;
		private static int[] resdata_1_2_22_map;
		private static int[] resdata_1_2_23_map;
		private static int[] resdata_1_2_24_map;
		private static int[] resdata_1_2_25_map;
		private static int[] resdata_1_2_26_map;
		private static int[] resdata_1_2_27_map;
		private static int[] resdata_1_2_28_map;
		private static int[] resdata_1_2_29_map;
		private static int[] resdata_1_2_3_map;
		private static int[] resdata_1_2_30_map;
		private static int[] resdata_1_2_31_map;
		private static int[] resdata_1_2_32_map;
		private static int[] resdata_1_2_33_map;
		private static int[] resdata_1_2_34_map;
		private static int[] resdata_1_2_35_map;
		private static int[] resdata_1_2_36_map;
		private static int[] resdata_1_2_37_map;
		private static int[] resdata_1_2_38_map;
		private static int[] resdata_1_2_39_map;
		private static int[] resdata_1_2_4_map;
		private static int[] resdata_1_2_40_map;
		private static int[] resdata_1_2_41_map;
		private static int[] resdata_1_2_42_map;
		private static int[] resdata_1_2_43_map;
		private static int[] resdata_1_2_44_map;
		private static int[] resdata_1_2_45_map;
		private static int[] resdata_1_2_46_map;
		private static int[] resdata_1_2_47_map;
		private static int[] resdata_1_2_48_map;
		private static int[] resdata_1_2_49_map;
		private static int[] resdata_1_2_5_map;
		private static int[] resdata_1_2_50_map;
		private static int[] resdata_1_2_6_map;
		private static int[] resdata_1_2_7_map;
		private static int[] resdata_1_2_8_map;
		private static int[] resdata_1_2_9_map;
		private static int[] resdata_1_e1_1_map;
		private static int[] resdata_1_e1_10_map;
		private static int[] resdata_1_e1_11_map;
		private static int[] resdata_1_e1_12_map;
		private static int[] resdata_1_e1_13_map;
		private static int[] resdata_1_e1_14_map;
		private static int[] resdata_1_e1_15_map;
		private static int[] resdata_1_e1_16_map;
		private static int[] resdata_1_e1_17_map;
		private static int[] resdata_1_e1_18_map;
		private static int[] resdata_1_e1_19_map;
		private static int[] resdata_1_e1_2_map;
		private static int[] resdata_1_e1_20_map;
		private static int[] resdata_1_e1_21_map;
		private static int[] resdata_1_e1_22_map;
		private static int[] resdata_1_e1_23_map;
		private static int[] resdata_1_e1_24_map;
		private static int[] resdata_1_e1_25_map;
		private static int[] resdata_1_e1_26_map;
		private static int[] resdata_1_e1_27_map;
		private static int[] resdata_1_e1_28_map;
		private static int[] resdata_1_e1_29_map;
		private static int[] resdata_1_e1_3_map;
		private static int[] resdata_1_e1_30_map;
		private static int[] resdata_1_e1_31_map;
		private static int[] resdata_1_e1_32_map;
		private static int[] resdata_1_e1_33_map;
		private static int[] resdata_1_e1_34_map;
		private static int[] resdata_1_e1_35_map;
		private static int[] resdata_1_e1_36_map;
		private static int[] resdata_1_e1_37_map;
		private static int[] resdata_1_e1_38_map;
		private static int[] resdata_1_e1_39_map;
		private static int[] resdata_1_e1_4_map;
		private static int[] resdata_1_e1_40_map;
		private static int[] resdata_1_e1_41_map;
		private static int[] resdata_1_e1_42_map;
		private static int[] resdata_1_e1_43_map;
		private static int[] resdata_1_e1_44_map;
		private static int[] resdata_1_e1_45_map;
		private static int[] resdata_1_e1_46_map;
		private static int[] resdata_1_e1_47_map;
		private static int[] resdata_1_e1_48_map;
		private static int[] resdata_1_e1_49_map;
		private static int[] resdata_1_e1_5_map;
		private static int[] resdata_1_e1_50_map;
		private static int[] resdata_1_e1_6_map;
		private static int[] resdata_1_e1_7_map;
		private static int[] resdata_1_e1_8_map;
		private static int[] resdata_1_e1_9_map;
		private static int[] resdata_1_i1_1_map;
		private static int[] resdata_1_i1_10_map;
		private static int[] resdata_1_i1_11_map;
		private static int[] resdata_1_i1_12_map;
		private static int[] resdata_1_i1_13_map;
		private static int[] resdata_1_i1_14_map;
		private static int[] resdata_1_i1_15_map;
		private static int[] resdata_1_i1_16_map;
		private static int[] resdata_1_i1_17_map;
		private static int[] resdata_1_i1_18_map;
		private static int[] resdata_1_i1_19_map;
		private static int[] resdata_1_i1_2_map;
		private static int[] resdata_1_i1_20_map;
		private static int[] resdata_1_i1_21_map;
		private static int[] resdata_1_i1_22_map;
		private static int[] resdata_1_i1_23_map;
		private static int[] resdata_1_i1_24_map;
		private static int[] resdata_1_i1_25_map;
		private static int[] resdata_1_i1_26_map;
		private static int[] resdata_1_i1_27_map;
		private static int[] resdata_1_i1_28_map;
		private static int[] resdata_1_i1_29_map;
		private static int[] resdata_1_i1_3_map;
		private static int[] resdata_1_i1_30_map;
		private static int[] resdata_1_i1_31_map;
		private static int[] resdata_1_i1_32_map;
		private static int[] resdata_1_i1_33_map;
		private static int[] resdata_1_i1_34_map;
		private static int[] resdata_1_i1_35_map;
		private static int[] resdata_1_i1_36_map;
		private static int[] resdata_1_i1_37_map;
		private static int[] resdata_1_i1_38_map;
		private static int[] resdata_1_i1_39_map;
		private static int[] resdata_1_i1_4_map;
		private static int[] resdata_1_i1_40_map;
		private static int[] resdata_1_i1_41_map;
		private static int[] resdata_1_i1_42_map;
		private static int[] resdata_1_i1_43_map;
		private static int[] resdata_1_i1_44_map;
		private static int[] resdata_1_i1_45_map;
		private static int[] resdata_1_i1_46_map;
		private static int[] resdata_1_i1_47_map;
		private static int[] resdata_1_i1_48_map;
		private static int[] resdata_1_i1_49_map;
		private static int[] resdata_1_i1_5_map;
		private static int[] resdata_1_i1_50_map;
		private static int[] resdata_1_i1_6_map;
		private static int[] resdata_1_i1_7_map;
		private static int[] resdata_1_i1_8_map;
		private static int[] resdata_1_i1_9_map;

        /// <summary>
        /// The loop never exits. Each pass handles system events, then runs one Update and one
        /// Render, so one frame of logic always comes before its drawing.
        /// </summary>
        public static void Main(string[] args) {
            Initialize();
            while (true) {
				SystemEvents.CheckEvents();
                Update();
                Render();
            }
        }

		/// <summary>
		/// Must run before the first Update, because Update and Render depend on the graphics
		/// context, shader, buffers, stopwatch and sound state set here. It also leaves the logo
		/// scene queued for start-up.
		/// </summary>
		public static void Initialize() {
			
			// Japanese text is chosen only for the exact "ja-JP" setting; any other language,
			// including other Japanese locales, leaves lang_jp false.
			String gamePad_sys_L = SystemParameters.Language;
			lang_jp = false;
			if (gamePad_sys_L == "ja-JP") {
				lang_jp = true;
			}
					
			// Records whether the system treats the circle button as confirm.
			ok_button_maru = false;
			if (GamePadButtonMeaning.CircleButtonEnter == SystemParameters.GamePadButtonMeaning) {
				ok_button_maru = true;
			}

			// Create a GraphicsContext.
			// コンテキスト作成で画面サイズが決まる
 			graphics = new GraphicsContext(DISPLY_WIDTH2, DISPLY_HEIGHT2, PixelFormat.None, PixelFormat.None, MultiSampleMode.None);
 
			// 2D Sprite描画用シェーダープログラムの作成
			graphics.Enable(EnableMode.Blend);
			// Standard alpha blending: output = src*alpha + dst*(1-alpha), so sprite transparency
			// comes from the texture's alpha.
			graphics.SetBlendFunc(BlendFuncMode.Add, BlendFuncFactor.SrcAlpha, BlendFuncFactor.OneMinusSrcAlpha);

			// The shader has to exist before drawing starts; Render's batch flush draws with
			// m_ShaderProgram.
			m_ShaderProgram=CreatePackedSpriteShader();

			// 画面全体を表示するように、プロジェクション行列を作成する
			int w=graphics.GetFrameBuffer().Width;
			int h=graphics.GetFrameBuffer().Height;
			// ビュー行列を使用しないで、ワールド座標をスクリーン座標に変換する（ビュー行列を単位行列とする）	
			Matrix4 proj = Matrix4.Ortho(0.0f, w, 0.0f, h, 0.0f, 32768.0f);
			// With the eye at (0,h,0) looking toward +z and up set to -y, world y maps to view y =
			// h - y. After the 0..h ortho range, y=0 lands at the top edge and y=h at the bottom,
			// so sprite coordinates grow downward like screen pixels.
			Matrix4 view = Matrix4.LookAt(new Vector3(0.0f, h,0), new Vector3(0.0f, h,1), new Vector3(0.0f, -1.0f, 0.0f));
			// Combined once here; there is no per-frame camera.
			m_wvp = proj * view;

			// 2D Spriteの描画用頂点バッファの作成
			for (int i=0;i < m_vertexBuffer.Length;i++) {
				// Each buffer holds 10000 four-float positions and 10000 UByte4N colours, matching
				// the a_Position and a_Color bindings, plus room for 15000 indices.
				m_vertexBuffer[i]=new VertexBuffer( maxNumOfSprite*VERTEX_NUM_PER_SPRITE,
	                                                maxNumOfSprite*INDEX_SIZE_PER_SPRITE,
	                                               	VertexFormat.Float4, VertexFormat.UByte4N);
	        }
			// 2D Spriteの描画用インデックスデータ領域の作成
			int IndexNum=maxNumOfSprite*INDEX_SIZE_PER_SPRITE;
	        // Every quad gets the same six-index pattern, so the table is built once and never
	        // changes.
	        ushort[] indexData=new ushort[IndexNum];
	        for (int i=0,p=0; i < maxNumOfSprite; i++) {
	            // Sprite i owns vertices 4i..4i+3. For i = 3 the indices are 12,13,14 and
	            // 13,15,14: two triangles sharing the 13-14 edge. The largest index, 9999, fits in
	            // a ushort.
	            int base_index=VERTEX_NUM_PER_SPRITE*i;
	            indexData[p++] =(ushort)(base_index);
	            indexData[p++] =(ushort)(base_index + 1);
	            indexData[p++] =(ushort)(base_index + 2);
	            indexData[p++] =(ushort)(base_index + 1);
	            indexData[p++] =(ushort)(base_index + 3);
	            indexData[p++] =(ushort)(base_index + 2);
	        }
			// Both buffers get identical indices, so either one can draw any number of quads up to
			// maxNumOfSprite.
			m_vertexBuffer[0].SetIndices(indexData);
			m_vertexBuffer[1].SetIndices(indexData);

	        // 2D Spriteを回転するためのバッファを作る
			m_spritePrimBuffer=new SpritePrim[ maxNumOfSprite];

			// Started here so the first Update already reads growing tick values.
			stopwatch=new Stopwatch();
            stopwatch.Start();

			

	        rand=new Random();

			Volume=64;
			MasterVolume=100;

			// サウンド初期化をここで
			bgmplay_request=-1;
			// Clears any sound or replay-save requests so nothing fires on the first frame.
			Array.Clear(seplay_request,0,seplay_request.Length);
			Array.Clear(replaysave_req,0,replaysave_req.Length);

			GameSaveRequested=false;

			GameExit=false;
			
			// Places the 640x480 play area at (160,32) inside the 960x544 screen.
			disp_offset_x=DISPLY_X_OFFSET;
			disp_offset_y=DISPLY_Y_OFFSET;

			for (int i=0;i < (int)KEY.BUTTON_MAX;i++) {
				key_eventPress[i]=0;
                key_eventPress_old[i]=0;
                key_eventPush[i]=0;
            }
			// Input is read for player one only.
			controllingPlayer=PlayerIndex.One;

			inputinit=false;
			isstartinit=false;

			// Scene 5 is the logo. Because the change flag is set and g_old_scene is still 0, the
			// first Update matches no release case and calls logo_init directly.
			g_scene=5;
			g_scene_chage=true;

			// Default button assignments kept in the flag store, so later code reads buttons
			// through gameflag indices.
			gameflag[0]=0;
	        gameflag[1]=1;
	        gameflag[2]=2;

	        gameflag[3]=3;
	        gameflag[4]=9;
	        gameflag[5]=10;
	        gameflag[6]=11;
	        gameflag[7]=12;

	        gameflag[8]=15;
	        gameflag[9]=16;
	        gameflag[10]=17;
	        gameflag[11]=18;

			// The starting volume is stored in gameflag[60] and applied at once, so later volume
			// steps begin from 64.
			gameflag[60]=Volume;
			Set_Volume(gameflag[60]);

			// Logo画像のローディング
			LoadBitmap("/Application/Content/image/a_logo.png",111,true);
		}

		/// <summary>
		/// Loads the compiled PackedSprite shader and binds vertex stream 0 to a_Position, stream 1
		/// to a_Color, and uniform slot 0 to u_WVP. The order of streams must match the Float4,
		/// UByte4N layout of the vertex buffers.
		/// </summary>
		private static ShaderProgram CreatePackedSpriteShader() {
			String filepath="/Application/shaders/PackedSprite.cgx";
            ShaderProgram shader=new ShaderProgram(filepath);

            // Attribute bindings
            shader.SetAttributeBinding(0, "a_Position");
            shader.SetAttributeBinding(1, "a_Color");

            // Uniform bindings
            shader.SetUniformBinding(0, "u_WVP");
			
			return shader;
        }

		/// <summary>
		/// Loads the BGM tracks, sound effects, the boot textures, the resource table and the
		/// packed-texture layouts. Slots are fixed numbers, so callers request sounds and textures
		/// by these indices.
		/// </summary>
		private static void LoadContent () {

			// Load Sounds
	        // Bgmをセットする（ファイルから）
			//
			soundLoadBuffer(0, "/Application/Content/bgm/01.mp3", (-1));
			soundLoadBuffer(1, "/Application/Content/bgm/02.mp3", (-1));
			soundLoadBuffer(2, "/Application/Content/bgm/03.mp3", (-1));
			soundLoadBuffer(3, "/Application/Content/bgm/04.mp3", (-1));
			soundLoadBuffer(4, "/Application/Content/bgm/05.mp3", (-1));
			soundLoadBuffer(5, "/Application/Content/bgm/06.mp3", (-1));
			soundLoadBuffer(6, "/Application/Content/bgm/07.mp3", (0));		

			// Se をロードする（ファイルから）
			//
			soundLoadBufferSE(0, "/Application/Content/se/atk1.wav");
			soundLoadBufferSE(1, "/Application/Content/se/damage.wav");
			soundLoadBufferSE(2, "/Application/Content/se/l1.wav");
			soundLoadBufferSE(3, "/Application/Content/se/landing.wav");
			soundLoadBufferSE(4, "/Application/Content/se/msg.wav");
			soundLoadBufferSE(5, "/Application/Content/se/select.wav");
			soundLoadBufferSE(6, "/Application/Content/se/sw.wav");			
			soundLoadBufferSE(7, "/Application/Content/se/jump.wav");
			soundLoadBufferSE(8, "/Application/Content/se/puwa.wav");
			soundLoadBufferSE(9, "/Application/Content/se/reflect_hit.wav");
			soundLoadBufferSE(10, "/Application/Content/se/item.wav");
			
			soundLoadBufferSE(11, "/Application/Content/se/se01.wav");
			soundLoadBufferSE(12, "/Application/Content/se/se02.wav");
			soundLoadBufferSE(13, "/Application/Content/se/se03.wav");
			soundLoadBufferSE(14, "/Application/Content/se/se04.wav");
			soundLoadBufferSE(15, "/Application/Content/se/se05.wav");
			soundLoadBufferSE(16, "/Application/Content/se/se06.wav");
			soundLoadBufferSE(17, "/Application/Content/se/se07.wav");
			soundLoadBufferSE(18, "/Application/Content/se/se08.wav");
			soundLoadBufferSE(19, "/Application/Content/se/se09.wav");
			soundLoadBufferSE(20, "/Application/Content/se/se10.wav");

			// 必要なBMPを直接ロードする
			LoadBitmap("/Application/Content/image/boot1.png", 113,true);
			LoadBitmap("/Application/Content/image/boot2.png", 114,true);			
			// ResData のロード
			//
			ResDataSet();
			
			// Maps names to regions inside the boot1 and boot2 textures.
			packTextur_info1=UnifiedTexture.GetDictionaryTextureInfo("/Application/Content/image/boot1.xml");
			packTextur_info2=UnifiedTexture.GetDictionaryTextureInfo("/Application/Content/image/boot2.xml");
		}

		/// <summary>
		/// Per-frame logic, in a fixed order: frame bookkeeping and sound, then any pending scene
		/// swap, then input reading, then the scene's input handler.
		/// </summary>
		public static void Update () {
			// First timing stamp of the frame; CalculateProcessTime measures the gaps between
			// these stamps.
			time[0]=(int )stopwatch.ElapsedTicks;
			// Runs first so the sprite counters are zeroed and last frame's sound requests play
			// before the scene queues new ones.
			PlayDataCount() ;

			// シーン切り替えを受け持つ
			if (g_scene_chage == true) {
		
				// 前シーンのお片づけ
				switch(g_old_scene)
				{
				// title
				case 1:
					// Each scene's release is paired with its init below; release always runs
					// before the next init, so the outgoing scene's resources are gone before the
					// new scene loads its own.
					title_relese();
					break;
				// act
				case 2:
					act_relese();
					break;
				// option
				case 3:
					option_relese();
					break;
				// ending
				case 4:
					ending_relese();
					break;
				// ロゴ
				case 5:
					logo_relese();
					break;
				// ステージセレクト
				case 6:
					stageselect_relese();
					break;
				// デモ
				case 7:
					demo_relese();
	                break;
	            }

				// Cleared before init, so a Set_Scene call made during init sets the flag again
				// and is handled on the next Update.
				g_scene_chage = false;

				// 新シーンの初期化

				switch( g_scene)
				{
				// タイトル
				case 1:
					title_init();
					break;
				// ゲーム
				case 2:
					act_init();
					break;
				// オプション
				case 3:
					option_init();
					break;
				// エンディング
				case 4:
					ending_init();
					break;
				// ＜ショ
				case 5:
					logo_init();
					break;
				// ステージセーレクト
				case 6:
					stageselect_init();
					break;
				// デモ
				case 7:
					demo_init();
					break;
				}
			}

			// Input is read after any scene swap, so a newly started scene sees this frame's
			// buttons in its first key handler.
			KeyInput();

			// Only one handler runs per frame. For scene 2 the call here is bgm_controle.
			switch(g_scene)
			{
			// title
			case 1:
				title_keys();
				break;
			// act
			case 2:
				// In the act scene this branch calls bgm_controle.
				bgm_controle();
				break;
			// option
			case 3:
				option_keys();
				break;
			// ending
			case 4:
				ending_keys();
				break;
			// ＜ショ
			case 5:
				logo_keys();
				break;
			// ステージセーレクト
			case 6:
				stageselect_keys();
				break;
			// デモ
			case 7:
				demo_keys();
				break;
			}
		}

		/// <summary>
		/// Draws one frame. Scene drawing is skipped while a scene change is pending, because that
		/// scene may be released at the start of the next Update. Queued sprites are flushed and
		/// the frame is presented either way.
		/// </summary>
		public static void Render () {
			// time[1] and time[2] mark the start of Render and the end of clearing, for
			// CalculateProcessTime.
			time[1]=(int )stopwatch.ElapsedTicks;
			// 画面初期化
			graphics.SetClearColor(0.0f,0.0f, 0.0f,0.0f);
            // Cleared to transparent black, so screen areas that nothing draws on stay black.
            graphics.Clear();

			// シーン毎の処理
			time[2]=(int )stopwatch.ElapsedTicks;

			// While a change is pending, the scene draw, the border, the time[22] stamp, the
			// process-time sums and debugdisp are all skipped for that frame.
			if (g_scene_chage == false) {
			switch( g_scene)
				{
				// title
				case 1:
					//title
					title_drow();
					break;
				// act
				case 2:
					//actd
					act_drow();
					break;
				// option
				case 3:
					//option
					option_drow();
					break;
				// ending
				case 4:
					//ending
					ending_drow();
					break;
				// ＜ショ
				case 5:
					//logo
					logo_drow();
					break;
				case 6:
					//stageselect
					stageselect_drow();
					break;
				// デモ
				case 7:
					//demo
					demo_drow();
					break;
				default:
					title_drow();
					break;
				}
			// The logo scene is drawn without the frame border.
			if (g_scene != 5) {
				// ウィンドウを描画
	            Blt(105,-160,-32);
	            // Border pieces at y=-32 and y=480 and at x=-160 and x=640 line up with the 160-
	            // and 32-pixel margins around the 640x480 area.
	            Blt(106,-160,480);
	            Blt(107,-160,-32);
	            Blt(108,640,-32);
			}
			// Stamp after scene drawing, for the timing figures.
			time[22]=(int )stopwatch.ElapsedTicks;

			// Works from preTime, which holds the previous frame's stamps, so the figures lag one
			// frame behind.
			CalculateProcessTime();
			debugdisp();
			}

			// Draws whatever sprites are still batched, using the last texture slot in oldtexid;
			// with nothing queued, no draw call is made.
			if (vidx > 0) {
				graphics.SetTexture(0,SpriteTexture[oldtexid]);
				blt_render();
			}

			// Presents the frame; everything drawn above goes to the back buffer until this call.
			graphics.SwapBuffers();
			
			// Counts frames for CalculateFPS.
			frameCounter++;
	        CalculateFPS();
	        // A copy rather than a reference, so next frame's stamps go into time without changing
	        // the saved set.
	        preTime = (int[]) time.Clone();

		}

		/// <summary>
		/// Expresses each gap between neighbouring stamps as a fraction of one 1/60-second frame.
		/// For example, if Frequency is 10,000,000, then tick is about 166,667, and a 83,333-tick
		/// gap gives 0.5, half a frame.
		/// </summary>
		private static void CalculateProcessTime() {
			float tick=System.Diagnostics.Stopwatch.Frequency / 60.0f;
			for (int i=0;i < 29;i++) {
				// timePercent[i] uses stamps i and i+1, so 30 stamps give 29 gaps.
				timePercent[i]=(preTime[(i + 1)] - preTime[i]) / tick;
			}
		}

		/// <summary>
		/// Recomputes fps and the managed-memory figure at most once per second of stopwatch time;
		/// between updates both keep their last values.
		/// </summary>
		private static void CalculateFPS() {
            int currentTicks=(int)stopwatch.ElapsedTicks;
            // Waits until at least Frequency ticks, one second, have passed since the last update.
            if (currentTicks - preSecondTicks >= Stopwatch.Frequency) {
                // Frames divided by elapsed seconds. For example, 61 frames over 1.0167 seconds
                // gives 60.0.
                fps=(float)frameCounter * Stopwatch.Frequency / (currentTicks - preSecondTicks);
                frameCounter=0;
                // Reads the stopwatch again instead of reusing currentTicks, so the next
                // one-second window starts slightly later.
                preSecondTicks=(int)stopwatch.ElapsedTicks;
                // Memory
                managedMemoryUsage=(int )GC.GetTotalMemory(false);
            }
        }

		// Scene 切り替え
		protected static void Set_Scene(int next_scene) {
	
			// Only records the change. Release and init run at the start of the next Update. If
			// Set_Scene is called twice before then, only the last old/new pair is used.
			g_old_scene = g_scene;
			g_scene = next_scene;

			g_scene_chage = true;
		}

		/// <summary>
		/// Per-frame bookkeeping, run at the start of Update. It zeroes the sprite counters, turns
		/// pending sound requests into playback, steps the volume on Y/A presses, and advances the
		/// play-time clock.
		/// </summary>
		protected static void PlayDataCount() {

			// Reset here, so Render flushes only sprites queued during this frame.
			vidx=0;
            render_num=0;
	
			// BGMの再生指示
			if (bgmplay_request != -1) {
				// Any pending value plays instance_bgm, whichever track it is, and the request is
				// then consumed.
				instance_bgm.Play();
				bgmplay_request=-1;
			}
			// SEの再生指示
			for (int i=0;i < SE_MAX;i++) {
				// Each pending slot is cleared first, so a request plays at most once, even when
				// the slot has no player.
				if (seplay_request[i] != 0) {
	            seplay_request[i]=0;
	            //　再生する
					if (instance_se[i] != null) {
						instance_se[i].Play();
	                }
				}
	        }

			// Each Y press lowers the volume by 8, and each A press raises it by 8. The value is
			// clamped to 0..128: from 64, eight presses reach either 0 or 128.
			if (IsPushKey(gameflag[8])) { // Y
				gameflag[60]-=8;
				if (gameflag[60] < 0) {
					gameflag[60]=0;
				}
				Set_Volume(gameflag[60]);
			}
			if (IsPushKey(gameflag[9])) { // A
				gameflag[60]+=8;
				if (gameflag[60] > 128) {
					gameflag[60]=128;
				}
				Set_Volume(gameflag[60]);
			}

			// ゲーム時間
			gameflag[107]++;
			// Counts frames in 107. Every 60 frames it carries into 108, every 60 of those into
			// 109, and every 60 of those into 110. At 60 frames per second these are seconds,
			// minutes and hours.
			if (gameflag[107] >= 60) {
	            gameflag[107]=0;
				gameflag[108]++;
				if (gameflag[108] >= 60) {
					gameflag[108]=0;
					gameflag[109]++;
					if (gameflag[109] >= 60) {
						gameflag[109]=0;
						gameflag[110]++;
						// Slot 110 stops at 999, so the clock saturates instead of growing.
						if (gameflag[110] >= 999) {
							gameflag[110]=999;
						}
					}
				}
			}
			
		}

		//
		// ビットマップのロード
		//
		protected static int LoadBitmap(string fname, int bmpindex,bool flag) {
			// Frees whatever was in the slot first, so reloading an index replaces the old
			// texture.
			ReleaseBitmap(bmpindex);
			// Bitmap ロード
			SpriteTexture[bmpindex]=new Texture2D(fname, false, PixelFormat.None); //テクスチャデータの読み込み(ファイルパス指定)

				// テクスチャサンプリング時の補顧方法の設定
				TextureFilter filter=new TextureFilter(TextureFilterMode.Nearest, TextureFilterMode.Nearest, TextureFilterMode.Nearest);
				// Nearest-neighbour sampling keeps pixel art sharp when sprites are scaled.
				SpriteTexture[bmpindex].SetFilter(filter);

				// Returns 1 on every path that gets this far.
				return 1;
	        
		}
	}
}
