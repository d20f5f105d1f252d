/*
 * Draws the in-game HUD, runs the stage start, fall-end, clear and end sequences, steps BGM volume
 * fades, and moves, draws and collides the player's shots. Everything works on shared static
 * arrays: gameflag and save_data hold records and progress, player holds the player's state,
 * play_time holds the clock, and demo_act[0] counts calls within a sequence. Each sequence method
 * advances its counter by one per call and, when it finishes, sets sn to pick the next scene.
 * pshot is a flat pool of 50 ten-int slots (active flag, x and y in 16.16 fixed point, direction,
 * velocity, type, counter, frame); pshotf is a 40-slot pool of animated effects in plain pixels.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;

namespace GREEN_ISLAND
{
	public partial class AppMain
	{
		/*********************************************************************************
       		画面用の処理
		**********************************************************************************/

		protected static void mapdisp()
		{
			// いろいろ表示
			int i;
			// rec_h shifts every record index by 50 when stage is 2, so that mode's records sit
			// apart from the others under the same stage number.
			int rec_h=0;
			if(stage==2){
				rec_h=50;
			}

			// ゲームクリアボタンの表示
			if(gameflag[128]!=0){
				//残りの圧力石の個数表示
				BltRect(18,20,30,0,272,200,48);
			}
			// When stage is 0, only the jump counter in the else branch is drawn.
			if(stage!=0){
				if(gameflag[127]==1){
					BltRect(18,10,460,0,256,200,16);
				}else{
					
					//ステージ番号の表示

					if(stage==2){
						BltRect(18,10,460,0,224,200,16);
					}else{
						// save_data[3] is the stage number; 1-10, 11-30 and 31-50 each pick a
						// title strip, and numbers outside these ranges draw no title.
						if(save_data[3]>=1&&save_data[3]<=10){
							//ステージ１のタイトル
							BltRect(18,10,440,0,176,200,16);
						}
						if(save_data[3]>=11&&save_data[3]<=30){
							//ステージ２のタイトル
							BltRect(18,10,440,0,192,200,16);
						}
						if(save_data[3]>=31&&save_data[3]<=50){
							//ステージ３のタイトル
							BltRect(18,10,440,0,208,200,16);
						}
					}
				}

				BltRect(18,20,4,0,80,200,16);
				//ステージ番号
				BltNumericImage2(save_data[3],2,140,4,18,0,0,20,16);
				// In gameflag[127] mode, gameflag[136] is shown where the jump count normally
				// goes; stage_end raises it by one each time it finishes with player[8] at or
				// below 0, up to 999.
				if(gameflag[127]==1){
					BltRect(18,360,4,0,240,200,16);
					BltNumericImage2(gameflag[136],3,520,4,18,0,0,20,16);
				}else{
					//現在、進んだジャンプ数
					BltRect(18,380,4,0,160,200,16);
					BltNumericImage2(Jump_counts,3,520,4,18,0,0,20,16);
				}


				BltRect(18,100,460,0,16,200,16);
				BltRect(18,10,460,0,32,200,16);
				BltRect(18,400,460,0,16,200,16);
				BltRect(18,310,460,0,48,200,16);
				//現在、進んだ時間
				BltNumericImage(play_time[0],2,220,460,18,0,0,20,16);
				BltNumericImage(play_time[1],2,160,460,18,0,0,20,16);
				BltNumericImage(play_time[2],2,100,460,18,0,0,20,16);

				//ベストクリア時間
				if(gameflag[127]==1){
					// Records are packed as 1000000 + play_time[2]*10000 + play_time[1]*100 +
					// play_time[0], as in stage_claer; the divisors 1, 100 and 10000 pick out the
					// three two-digit groups, e.g. 1023005 gives 05, 30 and 02.
					i=get2keta(gameflag[137],1);
					BltNumericImage(i,2,520,460,18,0,0,10,8);
					i=get2keta(gameflag[137],100);
					BltNumericImage(i,2,460,460,18,0,0,10,8);
					i=get2keta(gameflag[137],10000);
					BltNumericImage(i,2,400,460,18,0,0,10,8);
				}else{
					// Best time for this stage is kept at gameflag[200 + stage number + rec_h].
					i=get2keta(gameflag[200+save_data[3]+rec_h],1);
					BltNumericImage(i,2,520,460,18,0,0,20,16);
					i=get2keta(gameflag[200+save_data[3]+rec_h],100);
					BltNumericImage(i,2,460,460,18,0,0,20,16);
					i=get2keta(gameflag[200+save_data[3]+rec_h],10000);
					BltNumericImage(i,2,400,460,18,0,0,20,16);
				}
			}
			else
			{
				BltRect(18,380,4,0,160,200,16);
				BltNumericImage2(Jump_counts,3,500,4,18,0,0,20,16);
			}

			// プレーヤーの演出
			if(player[31]>0){
				// i stays 0 until player[31] is above 60, then grows as (player[31]-60) squared,
				// so the sprite starts far off to the side and decelerates into rest at x 10 or
				// 502 as the counter falls; e.g. player[31]=70 puts it 100 pixels out.
				i=player[31];
				if(i<60){
					i=0;
				}else{
					i=i-60;
				}
				if(player[0]>320){
					//消滅演出のアニメーション
					BltRect(6,10-(i*i),312,player[32]*128,0,128,128);
					player[31]--;
				}else{
					//消滅演出のアニメーション（反転後）
					BltRect(6,502+(i*i),312,player[32]*128,0,128,128);
					player[31]--;
				}
			}
			/*
		アナログパット ゲームエリア
		*/
			if(gameflag[132]==1){
				if(stage!=0){
					//ポーズメニュー
					BltRect(18,20,30,0,64,200,16);
				}
				//リプレイページの矢印
				if(replay_load_key[0]==1){
					//上下ボタンの表示
					if(replay_load_key[2]==1){
						BltRect(67,10,370,256,0,64,64);
					}else if(replay_load_key[3]==1){
						BltRect(67,10,370,192,64,64,64);
					}else{
						BltRect(67,10,370,128,64,64,64);
					}
				}else if(replay_load_key[1]==1){
					if(replay_load_key[2]==1){
						BltRect(67,10,370,192,0,64,64);
					}else if(replay_load_key[3]==1){
						BltRect(67,10,370,256,64,64,64);
					}else{
						BltRect(67,10,370,64,64,64,64);
					}
				}else{
					if(replay_load_key[2]==1){
						BltRect(67,10,370,64,0,64,64);
					}else if(replay_load_key[3]==1){
						BltRect(67,10,370,128,0,64,64);
					}else{
						BltRect(67,10,370,0,0,64,64);
					}
				}

				if(replay_load_key[4]==1){
					BltRect(67,90,410,32,128,32,32);
				}else{
					BltRect(67,90,410,0,128,32,32);
				}

				if(replay_load_key[5]==1){
					BltRect(67,130,410,32,160,32,32);
				}else{
					BltRect(67,130,410,0,160,32,32);
				}
			}
		}

		/// <summary>
		/// flag 0 stops any fade; otherwise [1] is the remaining count, [3] keeps the full duration
		/// for the ratio and [2] is the target volume.
		/// </summary>
		protected static void bgm_fead(int flag,int time,int vol)
		{
			bgm_fead_buff[0]=flag;
			if(bgm_fead_buff[0]==0){
			}else{
				bgm_fead_buff[1]=time;
				bgm_fead_buff[2]=vol;
				bgm_fead_buff[3]=time;
			}
		}

		/// <summary>
		/// Each call does one step; a duration of 0 or less skips straight to the end branch, so
		/// there is never a division by a zero [3].
		/// </summary>
		protected static void bgm_controle(){

			int w;
			if(bgm_fead_buff[0]==0){
			}else{
				if(bgm_fead_buff[0]==1){
					/* 指定時間を徐々に下げる */
					if(bgm_fead_buff[1]>0){
						// Mode 1 ramps from [2] up to 100: with time 10 and vol 20, successive
						// calls set 20, 28, 36 ... 92, then 100 when the count hits 0.
						w=(100-bgm_fead_buff[2])*((bgm_fead_buff[3]-bgm_fead_buff[1]))/bgm_fead_buff[3];
						soundSetVolumeMasterBgm(w+bgm_fead_buff[2]);
						bgm_fead_buff[1]=bgm_fead_buff[1]-1;
					}else{
						//処理が終了したので復帰
						bgm_fead_buff[0]=0;
						soundSetVolumeMasterBgm(100);
					}
				}
				if(bgm_fead_buff[0]==2){
					/* 指定時間を元に戻す */
					if(bgm_fead_buff[1]>0){
						// Mode 2 ramps the other way: with time 10 and vol 20 the calls set 100,
						// 92, 84 ... 28, then hold at 20.
						w=(100-bgm_fead_buff[2])*((bgm_fead_buff[1]))/bgm_fead_buff[3];
						soundSetVolumeMasterBgm(w+bgm_fead_buff[2]);
						bgm_fead_buff[1]=bgm_fead_buff[1]-1;
					}else{
						bgm_fead_buff[0]=0;
						soundSetVolumeMasterBgm(bgm_fead_buff[2]);
					}
				}
			}
		}

		protected static void bgm_midi(int BgmWavNo)
		{
			
		}
		
		protected static void se_wav(int SeWavNo){
		}

		//演出の処理
		// ステージ開始前
		protected static void stage_start()
		{
			int i=0;
			int j=0;
			int wave=0;
			int wave2=0;
			demo_act[0]++;
			// The tile square shrinks by 2 pixels per call from 30 to 0, and wave2 (capped at 16)
			// keeps it centred in each 32-pixel cell, e.g. call 4 gives a 24-pixel square at
			// offset 4; 20x15 cells cover a 640x480 area.
			wave=32-demo_act[0]*2;
			if(wave<0) wave=0;
			wave2=demo_act[0];
			if(wave2>16) wave2=16;
			for(i=0;i<20;i++){
				for(j=0;j<15;j++){
					BltRect(72,i*32+wave2,j*32+wave2,0,0,wave,wave);
				}
			}
			BltRect(71,180,160,0,0,400,60);
			// A second label appears after 60 calls and is replaced after 120; the sequence ends
			// at 180 calls, or after 2 when gameflag[134] is set, and resets its counter.
			if(demo_act[0]>=120){
				BltRect(71,300,280,0,128,400,60);
			}else if(demo_act[0]>=60){
				BltRect(71,260,280,0,64,400,60);
			}
			if(demo_act[0]>=180 || (gameflag[134]!=0 && demo_act[0]>=2)){
				demo_act[0]=0;
				sn=1;
			}
		}

		// 落下終了演出
		protected static void stage_endj()
		{
			// Waits until player[8] drops to 0 or below, then sets player state 32, clears [10]
			// and [11], and resets demo_act[0] for the scene that sn=3 selects.
			if(player[8]<=0){
				player[2]=32;
				player[10]=0;
				player[11]=0;
				sn=3;
				demo_act[0]=0;
			}
		}
		
		// ステージクリア演出
		protected static void stage_claer()
		{
			int rec_h=0;
			int i=0;
			int wave=0;
			int x=0;
			int y=0;
			int f=0;
			int wave2=0;
			int w=0;

			if(stage==2){
				rec_h=50;
			}

			// プレーヤーの位置設定
			if(demo_act[0]==0){
				// On the first call, the player's start position is stored and demo_act[2] is set
				// to 100 movement steps.
				demo_act[1]=62;
				demo_act[2]=100;
				demo_act[3]=player[0];
				demo_act[4]=player[1];
			}
			demo_act[0]++;
			// Packing keeps records comparable as one number while each part stays below 100:
			// minutes-like [2] outranks [1], which outranks [0].
			play_time[4]=((1000000)+(play_time[2]*(10000))+(play_time[1]*(100))+play_time[0]);


			// Mirrors stage_start: from call 81 the tile square grows 2 pixels per call up to 32
			// while its offset shrinks from 16 to 0.
			w=demo_act[0]-80;
			if(w<0)w=0;
			wave=w*2;
			if(wave>32){
				wave=32;
			}
			wave2=16-w;
			if(wave2<0)wave2=0;
			for(x=0;x<20;x++){
				for(y=0;y<15;y++){
					BltRect(72,x*32+wave2,y*32+wave2,0,0,wave,wave);
				}
			}
			// Lower stored values mean better records, so f becomes 1 when this run beats the
			// stored jump count or time, only outside gameflag[127] and gameflag[132] modes.
			if(gameflag[127]==0){
				if(gameflag[300+save_data[3]+rec_h]>Jump_counts && gameflag[132]==0){
					Blt(69,0,0);
					f=1;
				}
				if(gameflag[200+save_data[3]+rec_h]>play_time[4] && gameflag[132]==0){
					Blt(68,0,0);
					f=1;
				}
			}
			if(f==0){
				Blt(73,0,0);
				BltRect(71,180,360,0,192,400,64);
				if(demo_act[0]==1){
					soundSetVolumeMasterBgm(10);
					// The effect index rises by one per block of 10 stages, e.g. stage 25 plays 18
					// here, or 13 on the record branch below.
					soundPlaySe(16+((save_data[3]-1)/10));
				}
			}else{
				if(demo_act[0]==1){
					soundSetVolumeMasterBgm(10);
					soundPlaySe(11+((save_data[3]-1)/10));
				}
				if(replay_save_flag==0){
					BltRect(18,360,260,0,432,200,16);
				}
			}

			if(stage!=0){
				Blt(74,0,0);
				// A mark is drawn beside the time and jump rows when this run meets or beats the
				// target_save value.
				if(target_save[200+save_data[3]+rec_h]>=play_time[4]){
					//ベストクリア時間
					BltRect(61,40,276,0,328,40,40);
				}
				if(target_save[300+save_data[3]+rec_h]>=Jump_counts){
					//目標ジャンプ数
					BltRect(61,40,308,0,328,40,40);
				}
				
				//ベストクリア時間
				i=get2keta(target_save[200+save_data[3]+rec_h],1);
				BltNumericImage(i,2,500,292,18,0,0,20,16);
				i=get2keta(target_save[200+save_data[3]+rec_h],100);
				BltNumericImage(i,2,440,292,18,0,0,20,16);
				i=get2keta(target_save[200+save_data[3]+rec_h],10000);
				BltNumericImage(i,2,380,290,18,0,0,20,16);
				//ジャンプ数
				BltNumericImage2(target_save[300+save_data[3]+rec_h],2,380,324,18,0,0,20,16);
				//どこまで行ったかleft, clear_time2
				i=get2keta(play_time[4],1);
				BltNumericImage(i,2,500,276,18,0,0,20,16);
				i=get2keta(play_time[4],100);
				BltNumericImage(i,2,440,276,18,0,0,20,16);
				i=get2keta(play_time[4],10000);
				BltNumericImage(i,2,380,276,18,0,0,20,16);
				//ジャンプ数
				BltNumericImage2(Jump_counts,2,380,308,18,0,0,20,16);
				if(secretitemget==1){
					BltRect(18,380,340,0,352,400,16);
					BltRect(61,40,340,0,328,40,40);
				}else{
					BltRect(18,380,340,0,336,400,16);
				}

				BltRect(18,100,460,0,16,200,16);
				BltRect(18,10,460,0,32,200,16);
				//どこまで行ったかleft, clear_time
				BltNumericImage(play_time[0],2,220,460,18,0,0,20,16);
				BltNumericImage(play_time[1],2,160,460,18,0,0,20,16);
				BltNumericImage(play_time[2],2,100,460,18,0,0,20,16);

				BltRect(18,400,460,0,16,200,16);
				BltRect(18,310,460,0,48,200,16);
				//どこまで行ったかleft, clear_time
				i=get2keta(gameflag[200+save_data[3]+rec_h],1);
				BltNumericImage(i,2,520,460,18,0,0,20,16);
				i=get2keta(gameflag[200+save_data[3]+rec_h],100);
				BltNumericImage(i,2,460,460,18,0,0,20,16);
				i=get2keta(gameflag[200+save_data[3]+rec_h],10000);
				BltNumericImage(i,2,400,460,18,0,0,20,16);
			}
			//ステージ番号の表示
			if(stage!=0){
				BltRect(18,64,260,0,80,200,16);
				BltNumericImage2(save_data[3],2,184,260,18,0,0,20,16);
			}


			if(demo_act[2]>0){
				demo_act[2]=demo_act[2]-1;
				// Moves the player in a straight line to (300,220) over 100 frames, from any start:
				// demo_act[2] hundredths of the start's distance are still left to go.
				player[0]=300-(demo_act[2]*(300-demo_act[3])/100);
				player[1]=220-(demo_act[2]*(220-demo_act[4])/100);

			}else{
				player[0]=300;
				player[1]=220;
			}
			// demo_act[0] is held at 120 so the prompt stays up and the OK key is accepted from
			// then on.
			if(demo_act[0]>=120){
				demo_act[0]=120;
				BltRect(18,360,228,0,400,200,32);
			}
			if(demo_act[0]>=120 && IsPushOKKey()){
				// Records are written only outside gameflag[132] mode; a faster time is stored and
				// also triggers replay_file_save(0).
				if(gameflag[132]==0){
					//データセーブ
					if(gameflag[127]==1){
						gameflag[135]=play_time[4];
					}else{
						if(gameflag[200+save_data[3]+rec_h]>play_time[4]){
							gameflag[200+save_data[3]+rec_h]=play_time[4];
							replay_file_save(0);
						}
						if(gameflag[300+save_data[3]+rec_h]>Jump_counts){
							gameflag[300+save_data[3]+rec_h]=Jump_counts;
						}
						if(secretitemget==1){
							gameflag[400+save_data[3]+rec_h]=1;
						}
					}

					// gameflag[129] sends play to scene 6; otherwise the stage number advances and
					// gameflag[120] follows it.
					if(gameflag[129]!=0){
						//エンディングチェック
						gameflag[40]=1;
						Set_Scene(6);
						if(gameflag[120]==gameflag[121] && gameflag[121]<50){
							gameflag[121]++;
						}
					}else{
						//ステージのスキップ
						save_data[3]++;
						gameflag[120]=save_data[3];
					}
					// gameflag[121] is raised to at least the current stage number.
					if(gameflag[121]<save_data[3]){
						gameflag[121]=save_data[3];
					}
				}else{
					//リプレイ
					//エンディングチェック
					if(gameflag[129]!=0){
						gameflag[40]=1;
						Set_Scene(6);
					}else{
						//ステージのスキップ
						save_data[3]++;
					}
					// Set_Scene(1) here comes after any Set_Scene(6) above in the same call.
					if(gameflag[124]==1 || stage==0){
						gameflag[40]=1;
						Set_Scene(1);
					}
				}
				//次のシーンへ
				sn=10;
			}
			// Player state 33 and the zeroed [10] and [11] are applied only once, on the first
			// call that finds another state.
			if(player[2]!=33){
				player[10]=0;
				player[11]=0;
				player[2]=33;
			}
			// プレーヤーの演出
			if(player[31]>0){
				i=player[31];
				if(i<60){
					i=0;
				}else{
					i=i-60;
				}
				//消滅演出のアニメーション
				if(player[0]>320){
					//消滅演出のアニメーション
					BltRect(6,10-(i*i),312,player[32]*128,0,128,128);
					player[31]--;
				}else{
					BltRect(6,502+(i*i),312,player[32]*128,0,128,128);
					player[31]--;
				}
			}
		}

		// 終了時演出
		protected static void stage_end()
		{
			// ステージ終了演出：終了時

			demo_act[0]++;
			// The end sequence waits 60 calls; demo_act[0] is not reset here.
			if(demo_act[0]>60){
				if(player[8]<=0){
					gameflag[136]++;
					if(gameflag[136]>999){
						gameflag[136]=999;
					}
				}
				if(gameflag[127]==1){
					play_time[4]=((1000000)+(play_time[2]*(10000))+(play_time[1]*(100))+play_time[0]);
					gameflag[135]=play_time[4];
				}
				gameflag[71]=1;
				sn=10;
			}
		}

		// 敵死亡
		protected static void end_scl(int s_num)
		{
		}

		/*********************************************************************************
       		ゲーム用の処理
		**********************************************************************************/

		// 弾命令
		protected static void p_shot_set(int x,int y,int type,int muki,int houkou)
		{
			int i=0;
			// j is the speed multiplier applied to funcSin and funcCos for every new shot.
			int j=4;

			// Grab shots live in slots 0-4: the oldest in slot 4 is first turned into a burst at
			// its position, the rest shift up one slot, and the new shot takes slot 0.
			if(type==0){
				//掴み弾の先頭に前の掴み弾の情報を送る（掴み弾が残っていた場合掴み弾を削除させる）
				if(pshot[40]!=0){
					p_shot_set((pshot[41]>>16),(pshot[42]>>16),3,0,0);
				}
				for(i=3;i>=0;i--){
					pshot[(i+1)*10]=pshot[(i)*10];
					pshot[(i+1)*10+1]=pshot[(i)*10+1];
					pshot[(i+1)*10+2]=pshot[(i)*10+2];
					pshot[(i+1)*10+3]=pshot[(i)*10+3];
					pshot[(i+1)*10+4]=pshot[(i)*10+4];
					pshot[(i+1)*10+5]=pshot[(i)*10+5];
					pshot[(i+1)*10+6]=pshot[(i)*10+6];
					pshot[(i+1)*10+7]=pshot[(i)*10+7];
					pshot[(i+1)*10+8]=pshot[(i)*10+8];
					pshot[(i+1)*10+9]=pshot[(i)*10+9];
				}
				i=0;
				pshot[i*10]=1;
				// Positions are shifted into 16.16 fixed point; p_shot_disp adds the sine-based
				// velocity to x and the cosine-based velocity to y once per call.
				pshot[i*10+1]=x<<16;
				pshot[i*10+2]=y<<16;
				pshot[i*10+3]=0;
				pshot[i*10+4]=muki;
				pshot[i*10+5]=funcSin(muki)*j;
				pshot[i*10+6]=funcCos(muki)*j;
				pshot[i*10+7]=type;
				pshot[i*10+8]=0;
				pshot[i*10+9]=0;
			}
			// Types 2 and 3 take the first free slot in 5-14 and 15-49; when none is free, the
			// shot is dropped.
			if(type==2){
				for(i=5;i<15;i++){
					if(pshot[i*10]==0){
						pshot[i*10]=1;
						pshot[i*10+1]=x<<16;
						pshot[i*10+2]=y<<16;
						pshot[i*10+3]=0;
						pshot[i*10+4]=muki;
						pshot[i*10+5]=funcSin(muki)*j;
						pshot[i*10+6]=funcCos(muki)*j;
						pshot[i*10+7]=type;
						pshot[i*10+8]=0;
						pshot[i*10+9]=0;
						break;
					}
				}
			}
			if(type==3){
				for(i=15;i<50;i++){
					if(pshot[i*10]==0){
						pshot[i*10]=1;
						pshot[i*10+1]=x<<16;
						pshot[i*10+2]=y<<16;
						pshot[i*10+3]=0;
						pshot[i*10+4]=muki;
						pshot[i*10+5]=funcSin(muki)*j;
						pshot[i*10+6]=funcCos(muki)*j;
						pshot[i*10+7]=type;
						pshot[i*10+8]=0;
						pshot[i*10+9]=0;
						break;
					}
				}
			}
		}
		// 弾表示
		protected static void p_shot_disp()
		{
			int i=0;
			int j=0;
			int w=0;
			int x=0;
			int y=0;
			w=32;
			for(j=0;j<50;j++){
				if(pshot[(j*10)]==1){
					switch(pshot[j*10+7]){
						//掴み弾
						case 0:
							// w and x keep the previous fixed-point x and y so the sweeps below
							// can test every pixel between the old and new position.
							w=(pshot[j*10+1]);
							x=(pshot[j*10+2]);
							// World y grows upward, so the screen y is flipped against the map
							// height MapInfo[3] and shifted by the scroll d_x and d_y.
							BltRect(4,(pshot[j*10+1]>>16)-d_x,(-(pshot[j*10+2]>>16))+MapInfo[3]-32-d_y,0,0,32,32);
							// Shots move only while sn is 1 or 6; in other scenes they are drawn
							// in place.
							if(sn==1 || sn==6){
								pshot[j*10+1]=pshot[j*10+1]+pshot[j*10+5];
								pshot[j*10+2]=pshot[j*10+2]+pshot[j*10+6];
							}
							//掴み弾の移動タイル位置
							//上下左右を直角にしか移動できないタイル位置への移動
							int tile_x=((pshot[j*10+1]>>16)+32/2)/32;
							int tile_y=((pshot[j*10+2]>>16)+32/2)/32;
							// Map values from 100 to 220 count as walls, sampled at y+10 and y+22;
							// moving right tests the leading edge x+32. A hit snaps the shot to
							// its rounded tile and turns it into type 1.
							if(w<(pshot[j*10+1])){
								for(y=((w)>>16);y<=((pshot[j*10+1]>>16));y++){
									if((map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+10)>=100 && map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+10)<=220) || (map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+22)>=100 && map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+22)<=220)){
										//壁に当たったらおしまい
										soundPlaySe(10);
										pshot[j*10+1]=tile_x*32<<16;
										pshot[j*10+2]=tile_y*32<<16;
										pshot[j*10+7]=1;
										break;
									}
								}
							}else if(w>(pshot[j*10+1])){
								for(y=((w)>>16);y>=((pshot[j*10+1]>>16));y--){
									if((map1_item_j_bubble(y,((pshot[j*10+2]>>16))+10)>=100 && map1_item_j_bubble(y,((pshot[j*10+2]>>16))+10)<=220) || (map1_item_j_bubble(y,((pshot[j*10+2]>>16))+22)>=100 && map1_item_j_bubble(y,((pshot[j*10+2]>>16))+22)<=220)){
										//壁に当たったらおしまい
										soundPlaySe(10);
										pshot[j*10+1]=tile_x*32<<16;
										pshot[j*10+2]=tile_y*32<<16;
										pshot[j*10+7]=1;
										break;
									}
								}
							}
							// The vertical sweep works the same way, testing x+10 and x+22 and
							// using the top edge y+32 when moving up.
							if(x<(pshot[j*10+2])){
								for(y=((x)>>16);y<=((pshot[j*10+2])>>16);y++){
									if((map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y+32)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y+32)<=220) || (map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y+32)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y+32)<=220)){
										//壁に当たったらおしまい
										soundPlaySe(10);
										pshot[j*10+1]=tile_x*32<<16;
										pshot[j*10+2]=tile_y*32<<16;
										pshot[j*10+7]=1;
										break;
									}
								}
							}else if(x>(pshot[j*10+2])){
								for(y=((x)>>16);y>=((pshot[j*10+2])>>16);y--){
									if((map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y)<=220) || (map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y)<=220)){
										//壁に当たったらおしまい
										soundPlaySe(10);
										pshot[j*10+1]=tile_x*32<<16;
										pshot[j*10+2]=tile_y*32<<16;
										pshot[j*10+7]=1;
										break;
									}
								}
							}

							break;
						//掴みの状態
						case 1:
							BltRect(4,(pshot[j*10+1]>>16)-d_x,(-(pshot[j*10+2]>>16))+MapInfo[3]-32-d_y,32,0,32,32);
							break;
						//射撃弾
						case 2:
							w=(pshot[j*10+1]);
							x=(pshot[j*10+2]);
							BltRect(4,(pshot[j*10+1]>>16)-d_x,(-(pshot[j*10+2]>>16))+MapInfo[3]-32-d_y,64,0,32,32);
							if(sn==1 || sn==6){
								pshot[j*10+1]=pshot[j*10+1]+pshot[j*10+5];
								pshot[j*10+2]=pshot[j*10+2]+pshot[j*10+6];
							}
							// Fired shots are also freed once more than 64 pixels past either side
							// of a 640-pixel span.
							if((pshot[j*10+1]>>16)<-64){
								pshot[j*10]=0;
							}
							if((pshot[j*10+1]>>16)>704){
								pshot[j*10]=0;
							}
							//射撃正反射
							if(w<(pshot[j*10+1])){
								for(y=((w)>>16);y<=((pshot[j*10+1]>>16));y++){
									if((map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+10)>=100 && map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+10)<=220) || (map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+22)>=100 && map1_item_j_bubble(y+32,((pshot[j*10+2]>>16))+22)<=220)){
										//壁に当たったらおしまい
										p_shot_set(pshot[j*10+1]>>16,pshot[j*10+2]>>16,3,0,0);
										pshot[j*10]=0;
										break;
									}
								}
							}else if(w>(pshot[j*10+1])){
								for(y=((w)>>16);y>=((pshot[j*10+1]>>16));y--){
									if((map1_item_j_bubble(y,((pshot[j*10+2]>>16))+10)>=100 && map1_item_j_bubble(y,((pshot[j*10+2]>>16))+10)<=220) || (map1_item_j_bubble(y,((pshot[j*10+2]>>16))+22)>=100 && map1_item_j_bubble(y,((pshot[j*10+2]>>16))+22)<=220)){
										//壁に当たったらおしまい
										p_shot_set(pshot[j*10+1]>>16,pshot[j*10+2]>>16,3,0,0);
										pshot[j*10]=0;
										break;
									}
								}
							}
							if(x<(pshot[j*10+2])){
								for(y=((x)>>16);y<=((pshot[j*10+2])>>16);y++){
									if((map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y+32)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y+32)<=220) || (map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y+32)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y+32)<=220)){
										//壁に当たったらおしまい
										p_shot_set(pshot[j*10+1]>>16,pshot[j*10+2]>>16,3,0,0);
										pshot[j*10]=0;
										break;
									}
								}
							}else if(x>(pshot[j*10+2])){
								for(y=((x)>>16);y>=((pshot[j*10+2])>>16);y--){
									if((map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+10,y)<=220) || (map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y)>=100 && map1_item_j_bubble(((pshot[j*10+1]>>16))+22,y)<=220)){
										//壁に当たったらおしまい
										p_shot_set(pshot[j*10+1]>>16,pshot[j*10+2]>>16,3,0,0);
										pshot[j*10]=0;
										break;
									}
								}
							}
							break;
						case 3:
						case 4:
						case 5:
							BltRect(4,(pshot[j*10+1]>>16)-d_x,(-(pshot[j*10+2]>>16))+MapInfo[3]-32-d_y,32,32,32,32);
							// Bursts play sound 9 on their first call and free themselves after 10
							// calls.
							pshot[j*10+8]++;
							if(pshot[j*10+8]==1){
								soundPlaySe(9);
							}
							if(pshot[j*10+8]>=10){
								pshot[j*10+8]=0;
								pshot[j*10]=0;
							}
							break;
					}
					// Any shot is freed outside -32..DISPLY_WIDTH horizontally or -32..480
					// vertically, measured in world pixels before scrolling.
					if((pshot[j*10+1]>>16)<-(32) || (pshot[j*10+1]>>16)>(DISPLY_WIDTH) || (pshot[j*10+2]>>16)<-32 || (pshot[j*10+2]>>16)>480){
						pshot[j*10]=0;
					}
				}
			}
		}
		/// <summary>
		/// Returns the highest-index grab-state shot whose 32x32 box strictly contains (x,y), or
		/// -1; a shot at x 64 matches x 65 to 95 only.
		/// </summary>
		protected static int p_shot_search(int x,int y,int type)
		{
			int w=-1;
			int i=0;
			int j=0;
			int h=32;
			for(j=0;j<50;j++){
				if(pshot[(j*10)]==1){
					if(pshot[j*10+7]==1){
						if((pshot[j*10+1]>>16)<x && (pshot[j*10+1]>>16)+h>x && (pshot[j*10+2]>>16)<y && (pshot[j*10+2]>>16)+h>y){
							w=j;
						}
					}
				}
			}
			return w;
		}
		/// <summary>
		/// Effects store plain pixel positions; when all 40 slots are busy, the new effect is
		/// dropped.
		/// </summary>
		protected static void p_shot_f_set(int x,int y,int type)
		{

			int i=0;
			for(i=0;i<40;i++){
				if(pshotf[i*10]==0){
					pshotf[i*10]=1;
					pshotf[i*10+1]=x;
					pshotf[i*10+2]=y;
					pshotf[i*10+5]=0;
					pshotf[i*10+6]=0;
					pshotf[i*10+7]=type;
					pshotf[i*10+8]=0;
					pshotf[i*10+9]=0;
					break;
				}
			}
		}
		/// <summary>
		/// The frame in [9] advances every 4 calls across four 64-pixel cells, so each effect frees
		/// itself after 16 calls.
		/// </summary>
		protected static void p_shot_f_disp()
		{
			int i=0;
			for(i=0;i<40;i++){
				if(pshotf[(i*10)]==1){
					BltRect(5,(pshotf[i*10+1]-d_x),(-pshotf[i*10+2])+MapInfo[3]-64-d_y,64*pshotf[i*10+9],96,64,64);
					pshotf[i*10+8]++;
					if(pshotf[i*10+8]>=4){
						pshotf[i*10+8]=0;
						pshotf[i*10+9]++;
						if(pshotf[i*10+9]>=4){
							pshotf[i*10]=0;
						}
					}
				}
			}
		}
	}
}
