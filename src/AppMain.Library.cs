/*
 * Wraps the platform's graphics, audio, gamepad and file services in the small static helpers the
 * game scenes call, and holds the logo and title scene routines. Sprite drawing goes from Blt or
 * BltRect through get_packtexture, which maps an image slot to a region of a packed atlas texture
 * for the current g_scene. The quad is then added to m_spritePrimBuffer, and blt_render draws the
 * whole batch whenever the texture changes. KeyInput must run once per frame before the
 * IsPush/IsPress queries, since push flags come from comparing with the previous frame. Volume
 * state is shared between the BGM and SE helpers, and SaveFile/LoadFile store int arrays under
 * /Documents.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Input;

using Math = System.Math;

using SystemIO = System.IO;
using System.IO;
using System.Text;

namespace GREEN_ISLAND
{
    public partial class AppMain
    {
        //blt呼び出し
        protected static void BltRect(int bmpindex,int dstX,int dstY,int srcX,int srcY,int width,int height )
        {
            //-------------------------
            int l_tex_x		= 0;
            int l_tex_y		= 0;
            UnifiedTextureInfo l_uni_info= new UnifiedTextureInfo(0,0,0,0);//テクセルアトラス情報

            //--------------------------

            int tmp = get_packtexture(bmpindex,ref l_uni_info);//パックTEX情報取得
            if(tmp != 0 )
            {
                bmpindex = tmp;
                l_tex_x	= l_uni_info.tex_x;
                l_tex_y	= l_uni_info.tex_y;
            }

            // An empty slot draws nothing and leaves the pending batch and vidx untouched.
            if (null == SpriteTexture[bmpindex]) return;//テクスチャーが０の場合が中やめるよってのreturnかもね

            // Quads are batched per texture: every quad queued since the last flush shares
            // oldtexid. A different texture first draws the pending quads with the old texture and
            // then starts a new batch.
            if ( oldtexid != bmpindex )//テクスチャが変わったかどうか
            {
                // With vidx at 0 there is nothing queued, so only oldtexid is updated. This is the
                // path right after blt_render, which sets oldtexid to -1.
                if ( 0<vidx )
                {
                    // blt_render does not bind a texture itself, so the texture of the pending
                    // batch has to be set before calling it.
                    graphics.SetTexture(0, SpriteTexture[oldtexid]);
                    blt_render();//実際に表示してる
                }
                oldtexid = bmpindex;
            }

            //=============================
            //テクスチャ表示位置				(バグ修正 3/24) 2次元座標系により作成
            m_spritePrimBuffer[vidx].V0.Color = _color;
            m_spritePrimBuffer[vidx].V1.Color = _color;
            m_spritePrimBuffer[vidx].V2.Color = _color;
            m_spritePrimBuffer[vidx].V3.Color = _color;
            //座標テクスチャの設定
            srcX		+= l_tex_x;
            srcY		+= l_tex_y;

            float	te_w = SpriteTexture[bmpindex].Width;
            float	te_h = SpriteTexture[bmpindex].Height;

            // Pixel edges become 0..1 texture coordinates; for example, a 256-wide texture with
            // srcX 64 and width 32 gives tu0 = 0.25 and tu1 = 0.375.
            float	tu0	 = srcX/te_w;	
            float	tv0	 = srcY/te_h;		
            float	tu1	 = (srcX+width)/te_w;	
            float	tv1	 = (srcY+height)/te_h;		

            Short2[] texUV = new Short2[4];

            // UVs are stored as shorts where 0x7fff is 1.0, so 0.25 becomes 8191 and 0.375 becomes
            // 12287 after truncation.
            texUV[0]		= new Short2((short)(tu0 * 0x7fff),(short)(tv0 * 0x7fff));//座標を配列に入れてる
            texUV[1]		= new Short2((short)(tu0 * 0x7fff),(short)(tv1 * 0x7fff));
            texUV[2]		= new Short2((short)(tu1 * 0x7fff),(short)(tv0 * 0x7fff));
            texUV[3]		= new Short2((short)(tu1 * 0x7fff),(short)(tv1 * 0x7fff));

            m_spritePrimBuffer[vidx].V0.UV = texUV[0];
            m_spritePrimBuffer[vidx].V1.UV = texUV[1];
            m_spritePrimBuffer[vidx].V2.UV = texUV[2];
            m_spritePrimBuffer[vidx].V3.UV = texUV[3];

            //<---------------(0,0)---------(w,0)					
            //					V0				V1
            //
            //					(0,h)---------(w,h)
            //					V2				V3

            short	w	= (short)width;				//バグ修正(3/23)
            short	h	= (short)height;				//現在の2次元座標系の場合は((short)w/2)と((short)h/2)が正しい
            //この設定方法の場合 ((short)w)と((short)h)になる
            //平行移動の扱いの違い
            //（私は原点を左上にしていましたが,中心にする扱いは0に対して、＋−ピクセルを扱う。）
            //原点を左上にする扱いは0に対して＋ピクセルの計算だけでした（なので二分の一などしなかった）
            short	PosX0	= (short)dstX;
            short	PosY0	= (short)dstY;

            // disp_offset_x/y are set by BltOffset and persist, so every later sprite is shifted
            // until it is called again.
            short	PosX0_disp	= (short)(PosX0 + disp_offset_x);	//バグ修正(9/10)
            short	PosY0_disp	= (short)(PosY0 + disp_offset_y);	//画面オフセットを加えてなかったのを修正

            //↓描画する座標（オフセットが処理してある
            m_spritePrimBuffer[vidx].V0.Position.X = PosX0_disp;
            // As written, V0 is top-left, V1 bottom-left, V2 top-right and V3 bottom-right. The
            // UVs above use the same order, so each corner's texel and position match.
            m_spritePrimBuffer[vidx].V0.Position.Y = PosY0_disp;
            m_spritePrimBuffer[vidx].V1.Position.X = PosX0_disp;
            m_spritePrimBuffer[vidx].V1.Position.Y =(short)(PosY0_disp+h);
            m_spritePrimBuffer[vidx].V2.Position.X = (short)(PosX0_disp+w);
            m_spritePrimBuffer[vidx].V2.Position.Y = PosY0_disp;
            m_spritePrimBuffer[vidx].V3.Position.X = (short)(PosX0_disp+w);
            m_spritePrimBuffer[vidx].V3.Position.Y =(short)(PosY0_disp+h);
            // vidx counts queued quads; blt_render consumes exactly this many.
            vidx++;	

            // When the buffer is full, vidx stays at the last slot, so each further quad
            // overwrites that slot until the next flush and an error line is logged.
            if (vidx >= maxNumOfSprite)
            {
                vidx = maxNumOfSprite - 1;
                Console.Error.WriteLine("Sprite Over!!!");
            }
        }


        //パックテクスチャー情報の取得
        protected static int get_packtexture(int bmpindex,ref UnifiedTextureInfo texinfo)//参照
        {
            // Translates an image slot number into an atlas key, chosen by the current g_scene.
            // pt_no names the atlas: 113 reads packTextur_info1 and 114 reads packTextur_info2,
            // and it is also the texture slot BltRect then draws from. Zero means the image is not
            // packed, and texinfo is left as passed in.
            string fn_pt = "";
            int pt_no = 0;//なんかこの後使われると思うのでglobal参照させたほうが......
            /*------------------------------------------------------
            ↑そういう時はrefは使っちゃだめだね
            絶対に出力しなけれなあkないかは受け渡しのみならrefを使っちゃだめだ
            例外が	 何かで出力しないと意味がないは別だけど		うん。ヨシ！バグヨシ！
          -------------------------------------------------------*/

            if ( 109 == bmpindex )
            { fn_pt = "image/sys/fonts2.png"; pt_no = 114; }

            // Outside scene 2, slots 105-109 resolve to atlas 114. Inside scene 2 the next block
            // resolves them to atlas 113 instead.
            if(g_scene != 2)
            {
                switch (bmpindex)//普通の(演出の話をしてるよ)窓の話
                {
                    case 105: { fn_pt = "image/sys/waku1.png"; pt_no = 114;break; }//改行はswitchの後に						
                    case 106: { fn_pt = "image/sys/waku2.png"; pt_no = 114;break; }					
                    case 107: { fn_pt = "image/sys/waku3.png"; pt_no = 114;break; }						
                    case 108: { fn_pt = "image/sys/waku4.png"; pt_no = 114;break; }						
                    case 109: { fn_pt = "image/sys/fonts2.png"; pt_no = 114;break; }
                }
            }

            if(g_scene == 2)
            {
                switch (bmpindex)//ゲームシーン
                {
                    case 105: { fn_pt = "image/sys/waku1.png"; pt_no = 113;break; }							
                    case 106: { fn_pt = "image/sys/waku2.png"; pt_no = 113;break; }					
                    case 107: { fn_pt = "image/sys/waku3.png"; pt_no = 113;break; }						
                    case 108: { fn_pt = "image/sys/waku4.png"; pt_no = 113;break; }						
                    case 109: { fn_pt = "image/sys/fonts2.png"; pt_no = 113;break; }
                }

                // This switch runs after the one above, so a case listed in both would take this
                // one's values. The same slot number means different images in different scenes,
                // for example slot 2 here versus in scene 1 or 6.
                switch (bmpindex)
                {
                    //WorkFile_no
                    case  1:	{ fn_pt = "image/player/ri0.png";		pt_no = 113;break; }		
                    case  4:	{ fn_pt = "image/player/atk.png";		pt_no = 113;break; }	
                    case  5:	{ fn_pt = "image/player/atkf.png";		pt_no = 113;break; }	
                    case  6:	{ fn_pt = "image/player/cutin.png";		pt_no = 113;break; }		
                    //////////////////////////////////////////////////	StageFile_No
                    case 10:	{ fn_pt = "image/map/map1_1.png";		pt_no = 113;break; }	
                    case 12:	{ fn_pt = "image/map/item1.png";		pt_no = 113;break; }	
                    //////////////////////////////////////////////////	WindowFile_no
                    case  2:	{ fn_pt = "image/sys/fonts2.png";		pt_no = 113;break; }	
                    case 18:	{ fn_pt = "image/sys/fonts3.png";		pt_no = 113;break; }
                    case 40:	{ fn_pt = "image/enm/e32.png";			pt_no = 113;break; }
                    case 70:	{ fn_pt = "image/sys/mini_map.png";		pt_no = 113;break; }
                    case 112:	{ fn_pt = "image/bak/1_256.png";	    pt_no = 113;break; }
                    case 113:	{ fn_pt = "image/bak/2_256.png";	    pt_no = 113;break; }
                    case 114:	{ fn_pt = "image/bak/3_256.png";	    pt_no = 113;break; }
                    case 115:	{ fn_pt = "image/bak/4_256.png";	    pt_no = 113;break; }
                    case 116:	{ fn_pt = "image/bak/5_256.png";	    pt_no = 113;break; }
                    case 72:    { fn_pt = "image/bak/0.png";            pt_no = 113;break; }
                    case 68:	{ fn_pt = "image/sys/new.png";		    pt_no = 114;break; }
                    case 69:	{ fn_pt = "image/sys/new2.png";		    pt_no = 114;break; }
                    case 71:	{ fn_pt = "image/sys/stagestart.png";   pt_no = 114;break; }
                    case 73: 	{ fn_pt = "image/sys/new3.png";		    pt_no = 114;break; }
                    case 74: 	{ fn_pt = "image/sys/scor.png";		    pt_no = 114;break; }
                }
            }

           if(g_scene == 1)
           {
               switch (bmpindex)//タイトル
               {

                   case 1:	{ fn_pt = "image/title/title.png";		   pt_no = 114;break; }
                   case 2:	{ fn_pt = "image/title/title2.png";		   pt_no = 114;break; }
                   case 3:	{ fn_pt = "image/title/scl.png";		   pt_no = 114;break; }
                   case 7:	{ fn_pt = "image/title/logo.png";		   pt_no = 114;break; }
                   case 18:	{ fn_pt = "image/sys/fonts2.png";		   pt_no = 114;break; }
               }
           }

           if(g_scene == 7)
           {
               switch (bmpindex)//ゲームオーバー
               {
                   case 11: { fn_pt = "image/bak/1_256.png"; pt_no = 113;break; }
               }
           }


           if(g_scene == 3)
           {
               switch (bmpindex)//オプション
               {
                   case 3:	{ fn_pt = "image/title/scl.png";		    pt_no = 114;break; }
                   case 5:	{ fn_pt = "image/title/potion_bak.png";	    pt_no = 114;break; }
                   case 6:	{ fn_pt = "image/sys/fonts3.png";		    pt_no = 114;break; }
                   case 7:	{ fn_pt = "image/title/option1.png";	    pt_no = 114;break; }
                   case 9:	{ fn_pt = "image/title/on_off.png";		    pt_no = 114;break; }
               }
           }

            if(g_scene == 6)
            {
                switch (bmpindex)//ステージセレクト
                {
                    case 2:	{ fn_pt = "image/title/stageselect.png";		pt_no = 114;break; }
                    case 3:	{ fn_pt = "image/title/scl.png";		pt_no = 114;break; }
                    case 5:	{ fn_pt = "image/title/potion_bak.png";	pt_no = 114;break; }
                    case 18:{ fn_pt = "image/sys/fonts3.png";		pt_no = 114;break; }
                }
            }

            // A key missing from the dictionary throws, and that is caught below. pt_no is still
            // returned nonzero in that case, with texinfo unchanged.
            if ( 0 != pt_no )
            {
                try
                {
                    if ( 113 == pt_no )
                    {
                        texinfo = packTextur_info1[fn_pt];
                    }
                    if ( 114 == pt_no )
                    {
                        texinfo = packTextur_info2[fn_pt];
                    }
                }
                catch (Exception se)
                {
                    // The key is logged along with the message so a missing atlas entry can be
                    // traced.
                    Console.Error.WriteLine(se.Message);
                    Console.Error.WriteLine(fn_pt);
                }
            }

            return pt_no;
        }

        //テクスチャ貼り付け
        protected static void blt_render()
        {
            // The quad count for this buffer is recorded before the upload; m_index picks which
            // vertex buffer and count slot are used.
            m_primCount[m_index] = vidx;

            //画面表示に必要な情報をまとめる
            m_vertexBuffer[m_index].SetVertices(m_spritePrimBuffer,0,0,m_primCount[m_index]*4);


            // The transform in m_wvp is uploaded as uniform 0 before each batch is drawn.
            m_ShaderProgram.SetUniformValue(0, ref m_wvp);//ここでシェーダーを使って表示して変更させるよ
            graphics.SetShaderProgram(m_ShaderProgram);
            // 頂点バッファを切り替えて矩形を表示する
            graphics.SetVertexBuffer(0, m_vertexBuffer[m_index]);//２頂点書かれてて開かれないときのやり方
            // Six vertices per quad are drawn as triangles, that is, two triangles for each four
            // corners copied.
            graphics.DrawArrays(DrawMode.Triangles, 0, m_primCount[m_index]*6);

            render_num++;
            // Clearing oldtexid and vidx starts an empty batch, so the next BltRect sets its
            // texture without another flush.
            oldtexid = -1;
            vidx = 0;	//バグ修正(3/30)
        }

        //描画位置が回転する
        protected static void get_rotation(ref float x,ref float y,float cx,float cy,float deg)
        {
            // Rotates (x, y) about (cx, cy) by deg degrees using the standard 2D rotation. For
            // example, (10, 0) around the origin by 90 becomes about (0, 10). With screen y
            // pointing down, positive degrees turn clockwise on screen.
            float dx = x-cx;
            float dy = y-cy;
            float rdeg = Sce.PlayStation.Core.FMath.Radians(deg);

            float tx = dx * Sce.PlayStation.Core.FMath.Cos(rdeg) - dy * Sce.PlayStation.Core.FMath.Sin(rdeg);
            float ty = dx * Sce.PlayStation.Core.FMath.Sin(rdeg) + dy * Sce.PlayStation.Core.FMath.Cos(rdeg);

            // Results are written back through the ref parameters, so the caller's point is
            // replaced in place.
            x = cx + tx;
            y = cy + ty;
        }

        //blt呼び出し
        protected static void Blt(int bmpindex ,int dstX ,int dstY)
        {	//----------------
            int l_srcX		= 0;
            int l_srcY		= 0;
            int l_width		= 0;
            int l_height	= 0;
            UnifiedTextureInfo l_uni_info= new UnifiedTextureInfo(0,0,0,0);
            //-------------------
            if ( get_packtexture(bmpindex,ref l_uni_info) != 0 )
            {
                // For an atlas image the source starts at 0,0 of the sub-image and uses its stored
                // size; BltRect later adds the atlas offset.
                l_srcX	= 0;
                l_srcY	= 0;
                l_width	= l_uni_info.w;
                l_height= l_uni_info.h;

            }
            else
            {
                // A non-atlas image is drawn whole, at its texture's full width and height.
                if (null == SpriteTexture[bmpindex]) return;
                l_width = SpriteTexture[bmpindex].Width;
                l_height = SpriteTexture[bmpindex].Height;
            }

            // BltRect runs get_packtexture again, so the atlas lookup happens twice per Blt.
            BltRect( bmpindex, dstX, dstY, l_srcX, l_srcY ,l_width, l_height );
        }
        //--------------------
        //リリースビットマップ
        //------------------------
        protected static void ReleaseBitmap(int bmpindex)
        {
            // The slot is cleared after Dispose, so releasing it again does nothing and BltRect
            // skips it.
            if ( null != SpriteTexture[bmpindex] )
            {
                SpriteTexture[bmpindex].Dispose();
                SpriteTexture[bmpindex] = null;
            }
        }
        //----------------------
        //スプライト表示がずれる
        //-----------------------
        protected static void BltOffset( int offset_x,int offset_y)
        {
            // DISPLY_X_OFFSET and DISPLY_Y_OFFSET are always added, so passing 0,0 brings
            // positions back to that base offset rather than to zero.
            disp_offset_x= offset_x + DISPLY_X_OFFSET;
            disp_offset_y= offset_y+DISPLY_Y_OFFSET;
            return;
        }

        //------------------------
        //背景塗りつぶし
        //いるのかどうか
        //----------------------
        protected static void ClearSecondary()
        {
        // Clears the render target with whatever clear colour is currently set on graphics.
        graphics.Clear();
        }

        // SOUND:LOAD SE
        protected static void soundLoadBuffer(int index, string fname, int loop)
        {
            return;
        }

        // SOUND:LOAD SE
        protected static void soundLoadBufferSE(int index, string fname)
        {
            // Each SE slot keeps its Sound and one player; soundPlaySe and the volume helpers work
            // on that player.
            soundEffect_se[index] = new Sound( fname );
            instance_se[index] = soundEffect_se[index].CreatePlayer();
        }

        // SOUND:PLAY BGM
        protected static void soundPlayBgm(int index)
        {
            // 使い終わったら破棄する
            if ( null != soundEffect_bgm ) {
                // The previous track's player and Bgm are disposed before the new ones replace
                // them.
                instance_bgm.Dispose();
                soundEffect_bgm.Dispose();
            }

            string file_name = "";
            bool loop = true;
            switch (index) 
            {
                // Indices 0-5 loop, and index 6 plays once because loop is cleared for it.
                case 0: file_name = "/Application/Content/bgm/01.mp3"; break;
                case 1: file_name = "/Application/Content/bgm/02.mp3"; break;
                case 2: file_name = "/Application/Content/bgm/03.mp3"; break;
                case 3: file_name = "/Application/Content/bgm/04.mp3"; break;
                case 4: file_name = "/Application/Content/bgm/05.mp3"; break;
                case 5: file_name = "/Application/Content/bgm/06.mp3"; break;
                case 6: file_name = "/Application/Content/bgm/07.mp3"; loop = false; break;
            }
            soundEffect_bgm = new Bgm(file_name);

            instance_bgm = soundEffect_bgm.CreatePlayer();
            instance_bgm.Loop = loop;

            // Volume is taken as 0-128 and MasterVolume as a percent, then clamped to 1. For
            // example, Volume 64 and MasterVolume 50 give 64*50/100/128 = 0.25.
            float bgm_vol = (Volume*MasterVolume/100f)/128.0f;
            if (bgm_vol > 1.0f) bgm_vol = 1.0f;
            // Playback is not started here: the new player is stopped and bgmplay_request records
            // which track was asked for.
            instance_bgm.Stop();
            instance_bgm.Volume = bgm_vol;
            bgmplay_request = index;

            return;
        }

        // SOUND:PLAY SE
        protected static void soundPlaySe(int index)
        {
            // SE volume ignores MasterVolume; 128 or more is full volume.
            float se_vol = Volume/128.0f;
            if (se_vol > 1.0f) se_vol = 1.0f;
            // Marks the slot as requested; the player itself is only stopped here, so it can be
            // started again from the beginning.
            seplay_request[index] = 1;

            instance_se[index].Volume = se_vol;
            instance_se[index].Stop();					//重複再生用
        }

        // SOUND:STOP BGM ( 0:ALL )
        protected static void soundStopBgm(int index)
        {
            
            // The index argument is not used; the current BGM player is stopped if a track has
            // been created.
            if ( null != soundEffect_bgm ) {
                instance_bgm.Stop();
            }
        }

        // SOUND:STOP SE ( 0:LOOP_SE ON )
        protected static void soundStopSe(int index)
        {
        }

        // SOUND:STOP SE ALL
        protected static void soundStopSeAll()
        {
            // Slots that were never loaded are skipped.
            for ( int i = 0; i < SE_MAX; i++ ) {
                if ( null != instance_se[i] ) instance_se[i].Stop();
            }
        }

        // SOUND:VOLUME
        protected static int Set_Volume( int vol )
        {
            // Applies the new level to the current BGM, using MasterVolume, and to every loaded SE
            // player, using Volume alone.
            Volume = vol;
            float bgm_vol = (Volume*MasterVolume/100f)/128.0f;
            if (bgm_vol > 1.0f) bgm_vol = 1.0f;			// 音量は 0 ～ 1

            if ( null != instance_bgm ) instance_bgm.Volume = bgm_vol;

            float se_vol = Volume/128.0f;
            if (se_vol > 1.0f) se_vol = 1.0f;			// 音量は 0 ～ 1
            // Unloaded slots are skipped.
            for ( int i = 0; i < SE_MAX; i++ ) {
                if(null != instance_se[i])
                {
                    instance_se[i].Volume = se_vol;
                }
            }

            // Always returns 0.
            return 0;
        }

        // SOUND:VOLUME BGM MASTER
        protected static int soundSetVolumeMasterBgm(int vol)
        {
            // Only BGM volume depends on MasterVolume, so SE players are left unchanged.
            MasterVolume = vol;
            float bgm_vol = (Volume*MasterVolume/100f)/128.0f;
            if (bgm_vol > 1.0f) bgm_vol = 1.0f;			// 音量は 0 ～ 1

            if ( null != instance_bgm ) instance_bgm.Volume = bgm_vol;

            return 0;
        }
    // KEY入力
        protected static void KeyInput()
        {
            // Press flags are rebuilt from scratch each call, so a button counts as held only if
            // it is down in this frame's pad 0 reading.
            int	l_index		= 0;
            //------------------key_eventPress[22]よりも大きい
            for( l_index = 0; l_index < (int)KEY.BUTTON_MAX; l_index++ )
            {
                key_eventPress[ l_index ] = 0;
            }

            // Only pad 0 is read. Slots 0-3 are up, down, left and right; 9-12 are circle, cross,
            // square and triangle; 15-18 are L, R, Start and Select.
            GamePadData gd =	GamePad.GetData( 0 );
            if ( ( gd.Buttons & GamePadButtons.Up ) != 0 )
            { key_eventPress[0] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Down ) != 0 )
            { key_eventPress[1] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Left ) != 0 )
            { key_eventPress[2] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Right ) != 0 )
            { key_eventPress[3] = 1; }
            // The left stick past half deflection sets the same direction slots as the d-pad, so
            // either input reads as the same key.
            if ( gd.AnalogLeftY < -0.5 ) { key_eventPress[0] = 1; }
            if ( gd.AnalogLeftY > 0.5 ) { key_eventPress[1] = 1; }
            if ( gd.AnalogLeftX < -0.5 ) { key_eventPress[2] = 1; }
            if ( gd.AnalogLeftX > 0.5 ) { key_eventPress[3] = 1; }

            if ( ( gd.Buttons & GamePadButtons.Circle ) != 0 )
            { key_eventPress[9] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Cross ) != 0 )
            { key_eventPress[10] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Square ) != 0 )
            { key_eventPress[11] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Triangle ) != 0 )
            { key_eventPress[12] = 1; }
            if ( ( gd.Buttons & GamePadButtons.L ) != 0 )
            { key_eventPress[15] = 1; }
            if ( ( gd.Buttons & GamePadButtons.R ) != 0 )
            { key_eventPress[16] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Start ) != 0 )
            { key_eventPress[17] = 1; }
            if ( ( gd.Buttons & GamePadButtons.Select ) != 0 )
            { key_eventPress[18] = 1; }

            // A push flag is 1 only on the frame a key goes from up to down. A button held for
            // three frames gives push 1, 0, 0, while press stays 1.
            for( l_index = 0; l_index < (int)KEY.BUTTON_MAX; l_index++ )
            {
                if ( (key_eventPress_old[ l_index ] == 0 ) && (key_eventPress[ l_index ] != 0 ) )
                { key_eventPush[ l_index ] = 1; }
                else { key_eventPush[ l_index ] = 0; }

                // The old state is saved after comparing, so the next call sees this frame as the
                // previous one.
                key_eventPress_old[ l_index ] = key_eventPress[ l_index ];
            }
    }
        //プッシュキーを押しているかどうかを判定
        protected static bool IsPushKey(int keycode) 
        {
            // True only on the frame the key went down; keycode must be inside the key arrays.
            bool b = false;
            if ( key_eventPush[ keycode ] == 1 ) { b = true; }
            return b;
        }
        //プレスキーを押しているかどうかを判定
        protected static bool IsPressKey(int keycode) 
        {
            // True on every frame the key is held.
            bool b = false;
            if ( key_eventPress[ keycode ] == 1 ) { b = true; }
            return b;
        }
        protected static bool IsPushOKKey()
        {
            bool b = false;
            // ok_button_maru picks the layout: when set, circle (slot 9) confirms and cross (slot
            // 10) cancels, and when clear the two are swapped.
            if ( ok_button_maru )
            {
                if ( key_eventPush[ 9] == 1 ) { b = true; }
            }else{
                if ( key_eventPush[10] == 1 ) { b = true; }
            }
            return b;
        }
        protected static bool IsPushCancelKey()
        {
            bool b = false;
            // Mirrors IsPushOKKey, so a single push is never reported as both OK and cancel.
            if ( ok_button_maru ){
                if ( key_eventPush[10] == 1 ) { b = true; }
            }else{
                if ( key_eventPush[ 9] == 1 ) { b = true; }
            }
            return b;
        }



        // 表示
        protected static void BltNumericImage( int value, int length, int x, int y, int plane, int num_stpos_x, int num_stpos_y, int num_width, int num_height ) 
        {
            // Negative values are drawn as their absolute value; no sign glyph is drawn.
            if ( 0 > value) value = value * -1;
            int	i,num,w;

            // w becomes 10^(length-1), the place value of the leftmost digit drawn; length 3 gives
            // 100.
            w=1;
            for ( i = 1 ; i < length; i++ ) { w *= 10; }
            for(i=0;i<length;i++){
                // Digits are taken from the left with zero padding. Value 7 with length 3 draws 0,
                // 0, 7. Value 1234 with length 3 first gets 12, which the next step turns into 2,
                // so 234 is drawn.
                num=value/w;
                value-=num*w;
                // Only the leftmost position can exceed 9, and dropping its higher digits keeps
                // the glyph index in 0..9.
                if(9<num) { num=num % 10; }
                // Glyphs sit side by side in a strip starting at num_stpos_x, each num_width wide,
                // so digit d is read from num_stpos_x + d*num_width.
                BltRect( plane , x + num_width * i, y , num_stpos_x + num_width * num	, num_stpos_y, num_width, num_height );
                w/=10;
            }
            return;
        }


        /// <summary>
        /// Draws digits the same way as BltNumericImage, after first shifting the start position
        /// right by a computed amount.
        /// </summary>
        protected static void BltNumericImage2( int value, int length, int x, int y, int plane, int num_stpos_x, int num_stpos_y, int num_width, int num_height ) 
        {
            if ( 0 > value) value = value * -1;

            int	i,num,w;

            // ケタ数をはかる
            int width_cnt = value, width_i = 1;
            // For a non-negative value the loop body runs once, so width_i ends as 2.
            do { width_i++; width_cnt /= 10; }	while(0 > width_cnt );
            // x moves right by (length - width_i)*num_width; for example, length 5, width_i 2 and
            // num_width 16 move it 48 pixels.
            i = width_i; if (0 == i) i = 1; i = length - i; i *= num_width;
            x += i;

            w=1;
            for ( i = 1 ; i < length; i++ ) { w *= 10; }	// ケタ数分の10^n
            for(i=0;i<length;i++){
                num=value/w;
                value-=num*w;
                if(9<num) { num=num % 10; }
                BltRect( plane , x + num_width * i, y , num_stpos_x + num_width * num	, num_stpos_y, num_width, num_height );
                w/=10;
            }
            return;
        }

        //あまり使わない機能
        protected static void drawGRPline(int index, int x1, int y1, int x2, int y2 ) 
        {
            // Draws a dotted line in the 3x3 top-left corner of texture slot index, stepping along
            // the longer axis with an integer error term.
            int	bx, by;
            int	work, len, ylen, fx, fy;
            int	s=1,cnt=0;

            // Coordinates are fixed point with 16 fractional bits, and only the whole-pixel part
            // is used; 5<<16 means pixel 5.
            len = abs( ( x2 >> 16 )- ( x1 >> 16 ) ) * s;
            ylen = abs( ( y2 >> 16 )- ( y1 >> 16 ) )  * s;

            x1 >>= 16;
            x2 >>= 16;
            y1 >>= 16;
            y2 >>= 16;

            bx = x1;
            by = y1;

            // The longer axis is stepped one pixel at a time and the other axis moves when the
            // error term drops below zero. For (0,0) to (6,3) this is 6 x-steps with work starting
            // at 3, and y advances every second step.
            if ( len > ylen ){	// x 方向のステップが大きい時
                if ( x1 > x2 ){
                    if ( y1 > y2 ){
                        fy = s;
                    }else{
                        fy = - 1 * s;
                    }
                    // A right-to-left line is walked from its other end so x always increases; fy
                    // was chosen above so y still moves toward the far endpoint.
                    work = x1; x1 = x2; x2 = work;
                    y1 = y2;
                }else{
                    if ( y1 < y2 ){
                        fy = s;
                    }else{
                        fy = - 1 * s;
                    }
                }
                // 最初の頂点
                BltRect( index,bx-1, by-1+s, 0, 0, 3, 3 );
                // Starting the error term at half the major length centres the minor-axis steps
                // along the line.
                work = ( (len / 2) * s );

                // bx and by are reused as a counter, so the body runs x2 - x1 times.
                for(  by = x1, bx = x2; ( by += 1 ) <= bx; ) 
                {
                    x1 += s;
                    work -= ylen;
                    if ( work < 0 ){
                        work += len;
                        y1 += fy;
                    }
                    cnt++;
                    // Only every third step draws a 3x3 dot, which makes the line dotted;
                    // subtracting 1 centres each dot on the pixel.
                    if ( 0 == ( cnt % 3 ) )
                    {	// 点を表示
                        BltRect( index,x1-1, y1-1+s, 0, 0, 3, 3);
                    }
                }
                return;
            }else{	// ｙ方向のステップが大きい時
                // This branch repeats the steps above with the axes swapped, for lines that are
                // steeper than 45 degrees.
                if ( y1 > y2 ){
                    if ( x1 > x2 ){
                        fx = s;
                    }else{
                        fx = - 1 * s;
                    }
                    work = y1; y1 = y2; y2 = work;
                    x1 = x2;
                }else{
                    if ( x1 < x2 ){
                        fx = s;
                    }else{
                        fx = - 1 * s;
                    }
                }
                // 最初の頂点
                BltRect( index, bx-1, by-1+s, 0, 0, 3, 3);
                work = ( (ylen / 2) * s );

                for(  by = y1, bx = y2; ( by += 1 ) <= bx; ) 
                {
                    y1 += s;
                    work -= len;
                    if ( work <0 ){
                        work += ylen;
                        x1 += fx;
                    }
                    cnt++;
                    if ( 0 == ( cnt % 3 ) )
                    {	// 点を表示
                        BltRect( index,x1-1, y1-1+s, 0, 0, 3, 3);
                    }
                }
            }

        }
        //サイン
        protected static int funcSin(int rdo)
        {
            int tmp = 0;
            int OKsin = 0;
            // Wraps any degree value into 0..359; for example, -90 becomes 90 and then
            // (360-90)%360 = 270.
            if(rdo<0)
            {
                rdo*=-1;
                rdo%=360;
                rdo=(360-rdo)%360;
            }
            else
            {
                rdo%=360;
            }
            // Only 0..179 degrees reach MOTsin. The angle is scaled to 65536 units per turn, so 30
            // degrees gives 65535*30/360 = 5461.
            if(0<=rdo&&rdo<180)//プラスの0から180まで
            {
                tmp=65535*rdo/360;//65535*回転角(度)/360
                OKsin=MOTsin(tmp);
            }
            // The second half turn uses sin(a+180) = -sin(a), so MOTsin only receives angles below
            // a half turn.
            if(180<=rdo && rdo<360) //マイナスの180から1週して360まで
            {
                rdo-=180;
                tmp=65535*rdo/360;//65535*回転角(度)/360
                OKsin=MOTsin(tmp);
                OKsin*=-1;
            }
            return OKsin;
        }
        //コサイン
        protected static int funcCos(int rdo)
        {
            int tmp = 0;
            int OKcos = 0;
            // Uses the same wrapping and half-turn folding as funcSin, since cos(a+180) = -cos(a).
            if(rdo<0)
            {
                rdo*=-1;
                rdo%=360;
                rdo=(360-rdo)%360;
            }
            else
            {
                rdo%=360;
            }
            // 179 degrees scales to 32585, which MOTsin/MOTcos turn into table step 2037, so only
            // their first two quadrant cases are reached from here.
            if(0<=rdo&&rdo<180)//プラスの0から180まで0からプラスへ
            {
                tmp=65535*rdo/360;//65535*回転角(度)/360
                OKcos=MOTcos(tmp);
            }
            if(180<=rdo && rdo<360) //マイナスの180から1週して360まで
            {
                rdo-=180;
                tmp=65535*rdo/360;//65535*回転角(度)/360
                OKcos=MOTcos(tmp);
                OKcos*=-1;
            }
            return OKcos;
        }
        //多分中心から何かに弾などをあんばいする何か
        protected static int funcTan2(int posX,int posY)//端っことの距離（仮に当たったことにする）
        {

            // The inputs are scaled by 256 so that MOTatanSub's small-magnitude cutoff is
            // cleared. Y is negated to turn screen-down into math-up.
            return MOTatan(posX*256,posY*-1*256);
        }
        /// <summary>
        /// Returns two decimal digits of val, starting at place st; val 123456 with st 100 gives
        /// 1234 % 100 = 34.
        /// </summary>
        protected static int get2keta(int val,int st)
        {
            val/=st;
            return val % 100;
        }




        //-------------------------
        //Sin
        //------------------------
        protected static int MOTsin(int ang)
        {
            // ang is in units of 65536 per turn. Adding 8 then shifting by 4 rounds to the nearest
            // of 4096 table steps, so 1024 steps make a quarter turn; 5461 becomes step 341.
            int rad = ang;
            rad+=8;
            rad>>=4;
            // Bits 1024 and 2048 pick the quadrant, and each case mirrors or negates the index so
            // that only first-quadrant entries of Sintable are read.
            switch(rad&3072)
            {
                case 0:
                    return Sintable[rad];
                // In the second quadrant the index is mirrored about a quarter turn. At exactly a
                // quarter turn the mirrored index can fall past the table's end, and 65536, the
                // peak value, is returned instead.
                case 1024:
                    rad=2048-rad;
                    if(Sintable.Length>rad) return Sintable[rad];
                    return 65536;
                case 2048:
                    return -Sintable[rad-2048];
                case 3072:
                    rad=4096-rad;
                    if(Sintable.Length>rad) return -Sintable[rad];
                    return -65536;
                default:
                    return -1;
            }
        }
        //余弦
        protected static int MOTcos(int ang)
        {
            int rad = ang;
            rad+=8;
            rad>>=4;
            switch(rad&3072)
            {
                case 0:
                    // Cosine reads the sine table from the opposite end, cos(a) = sin(quarter turn
                    // - a). Step 0 has no entry at 1024 - 0, so 65536 is returned for it.
                    if(0!=rad) return Sintable[1024-rad];
                    return 65536;
                case 1024:
                    return -Sintable[rad-1024];
                case 2048:
                    rad=3072-rad;
                    if(Sintable.Length>rad) return -Sintable[rad];
                    return -65536;
                case 3072:
                    return Sintable[rad-3072];
                default:
                    return -1;
            }
        }
        //atan
        protected static int MOTatan(int posX,int posY)
        {
            // Picks the quadrant from the signs and places MOTatanSub's 0..16384 result into a
            // 65536-per-turn angle: x>=0 and y<0 use it directly, y>=0 measures back from 32768,
            // and x<0 with y<0 gives a negative angle.
            int angle=0;
            if(0<=posX)
            {
                if(0>posY) angle=MOTatanSub(posX,posY);
                else angle=32768-MOTatanSub(posX,posY);
            }
            else
            {
                if(0<=posY) angle=32768+MOTatanSub(posX,posY);
                else angle=-MOTatanSub(posX,posY);
            }
            return angle;
        }
        //--------------------------
        //MOTatanFunction
        //--------------------------
        protected static int MOTatanSub(int posX,int posY)
        {
            int ret = 0;
            // Components smaller than 256 in x give 0, and a zero y gives a quarter turn.
            // Both guard against division by zero in wariai below.
            if(256>abs(posX))
            {
                return 0;
            }
            else if(0==posY)
            {
                return 16384;
            }

            // Signs are dropped here; MOTatan has already decided the quadrant from them.
            int x = posX;
            int y = posY;

            if(0>x)
            {
                x*=-1;
            }
            if(0>y)
            {
                y*=-1;
            }

            // The index works out to about 1024 times the smaller component over the larger one,
            // so it stays within 0..1024. With x = y = 2560 the else branch divides by 10 and
            // reads index 1024.
            if(x>y)
            {
                int wariai = x/256;
                // The smaller component times 4, divided by the larger over 256, indexes
                // the table. When x is larger, the result is taken from 16384.
                ret =AtanTable[(y*4)/wariai];
                ret = 16384-ret;
            }
            else
            {
                int wariai = y/256;
                ret=AtanTable[(x*4)/wariai];
            }
            return ret;
        }

        /// <summary>
        /// Integer absolute value, used by the line and arctangent helpers.
        /// </summary>
        protected static int abs(int val)
        {

            if(0>val){
                val =	val * -1;
            }
            return val;
        }

    // クリアフラグ
        protected static void ResetGameflag()
        {
            // Zeroes the first SAVEBUFF entries of gameflag; gameflag2 is cleared separately by
            // ResetGameflag2.
            for(int i=0;i<SAVEBUFF;i++)
            {
                gameflag[ i ]	= 0;
            }
        }

        protected static void ResetGameflag2()
        {
            for(int i=0;i<SAVEBUFF;i++)
            {
                gameflag2[ i ]	= 0;
            }
        }



    // セーブ＆ロード
        protected static int SaveFile( string fn, int[] buff )  //Stringオブジェクトに格納されている文字列(fn)を追加
        {
            // Returns 0 once every value has been written and 1 otherwise.
            int i, num=1;//num=セーブ出来てるかどうかの確認だよーー after num + 1回

            string path = "/Documents/" + fn;
            // FileMode.Create replaces any existing file, so the file holds exactly buff.Length
            // ints afterwards. Errors while opening or writing are not caught here and reach the
            // caller.
            var fs = new FileStream(path, FileMode.Create);
            using (BinaryWriter bw = new BinaryWriter(fs))
            {
                for(i=0; i<buff.Length; i++ )
                {
                    // Each int is written as the four bytes BitConverter produces, with no header
                    // or count, so LoadFile must be given an array of the same length.
                    byte[] repdata = System.BitConverter.GetBytes(buff[i]);
                    bw.Write(repdata);
                }
                num = 0;
            }
            // Disposing the BinaryWriter at the end of the using block also closes the FileStream.
            return num;
        }







        /// <summary>
        /// Reads buff.Length ints back in the layout SaveFile writes. Returns 0 on success and 1 if
        /// anything throws.
        /// </summary>
        protected static int LoadFile( string fn, int[] buff )//読みこみ
        {
            int i, num=1;//num=セーブ出来てるかどうかの確認だよーー after num + 1回
            try{

                string path = "/Documents/" + fn;
                var fs = new FileStream(path, FileMode.Open);
                using (BinaryReader br = new BinaryReader(fs))
                {
                    for(i=0; i<buff.Length; i++ )
                    {
                        // When the file is missing or too short, the exception is swallowed and
                        // the entries read so far stay in buff, with the rest unchanged.
                        buff[i] = br.ReadInt32();
                    }
                    num = 0;
                }
            }
            catch
            {
            }
            // Callers must check the result, because a failed load still leaves buff partly
            // overwritten.
            return num;
        }

    //  数値保存
    //  補助1回目の記述
        // ロゴ処理：初期化
        protected static void logo_init()
        {
            // demo counts draw frames for the logo scene, and logo_keys uses it to decide when to
            // load content and when to leave.
            scene_exit = 1;

            demo = 0;//デモはやってないよ
            demo2 = 1;
            soundStopBgm(0);
        }
        //ロゴ処理：初期化解除
        protected static void logo_relese()
        {
            // Releases texture slots 0 to 99; slot 111, which logo_drow draws, is outside this
            // range.
            for(int i=0;i<100;i+=1)
            {
                ReleaseBitmap( i );
            }
            soundStopBgm(0);

        }
        //ロゴ処理：主処理
        protected static void logo_keys()
        {
            // LoadContent runs only on the call where demo is exactly 2, so it happens once after
            // the logo has been drawn twice.
            if(2 == demo) LoadContent();
            // The scene moves to 1 only after content has been loaded (demo past 2) and the
            // stopwatch shows more than 3 seconds.
            if(3000 < stopwatch.ElapsedMilliseconds && 2 < demo)
            {
                gameflag[40]=0;
                Set_Scene(1);
            }
        }

        //ロゴ処理：描画
        protected static void logo_drow()
        {
            ClearSecondary();
            // demo is advanced here rather than in logo_keys, so progress depends on frames
            // actually being drawn.
            demo++;
            Blt(111,0,0);
        }



        // タイトル処理：開始処理シーン
        protected static void title_init()
        {
            // Resets the title menu state and clears kane before title_kane_set fills it.
            scene_exit = 1;
            title_no = 0;
            mode = 0;		// ok no カーソル

            System.Array.Clear(kane, 0, kane.Length);//配列初期化

            uracount=0;
            title_no=0;
            caslanm=0;
            // Slots 20 and 21 are loaded here and freed again by title_relese's release of slots 0
            // to 99.
            LoadBitmap("/Application/Content/image/title/start.png",20, true);//画像を表示できる　
            LoadBitmap("/Application/Content/image/title/loading.png", 21, true);
            a[0]=100;//spの移動
            a[1]=200;


            title_kane_set(20,300);

            // gameflag[123] holds a value copied into gameflag[120] unless it is -1; the result is
            // then capped at 50.
            if( gameflag[ 123 ] != -1 ) { gameflag[ 120 ] = gameflag[ 123 ]; }	// add
            if( gameflag[ 120 ] > 50 ) gameflag[ 120 ] = 50;		// 50までに制限
            // The master volume is set before the track is chosen, so soundPlayBgm computes the
            // new player's volume with MasterVolume at 100.
            soundSetVolumeMasterBgm(100);
            soundPlayBgm(0);
        }
        //タイトル解除：初期化
        protected static void title_relese()
        {
            // Frees texture slots 0 to 99 when the title scene ends, which covers the images
            // title_init loaded.
            for(int i=0;i<100;i++){//speeddrowで使ってるもの
                ReleaseBitmap( i );
            }
        }

    }
}
