/*
 * Title, options, demo and ending screens for the game, all working on the static state of
 * AppMain. The shared gameflag array holds key bindings, settings and per-stage records, and it is
 * what config.sav loads and saves. The options, demo and ending screens each have an init, key,
 * draw and release handler, while the title has only key and draw handlers. A key handler leaves
 * its screen by calling Set_Scene and setting scene_exit to 0. Before a game starts, the run state
 * is built in gameflag2 and written to work.sav and item_wk.sav.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Input;   //for Gamepad

namespace GREEN_ISLAND
{   
	public partial class AppMain
	{
		/// <summary>
		/// Length of one demo page, counted in calls to demo_drow; the demo ends at twice this
		/// value.
		/// </summary>
		const int demoend_timevalue =  1200;

		/// <summary>
		/// Works in two phases. Until inputinit is set, it waits for a start press, then loads or
		/// rebuilds the config. After that, it runs the title menu, where mode is the cursor row.
		/// </summary>
		protected static void title_keys(){ //このメソッドはキー入力で呼ばれる
			bool config_init = true;

			// The PlayerIndex loop runs four times, but every pass checks the same key queries.
			if (!(inputinit)){ //最初一回だけ とりあえず
				for (PlayerIndex i = PlayerIndex.One; (int)i <= 3; i++){
					if (IsPushKey(gameflag[10]) || IsPushOKKey()){
						isstartinit = true;
					}
				}
				if (isstartinit){ //最初一回だけ とりあえず
					
					inputinit = true;
					config_init = false;
					// A nonzero result from SaveDataGet makes the code rebuild every default below
					// instead of keeping the loaded values.
					if (SaveDataGet("config.sav",gameflag) != 0){
						config_init = true;
					}
				}
				//最初一回だけ とりあえず
				if (inputinit){		
					//処理開始
					if(config_init){		
						ResetGameflag();
						gameflag[0] = 0;
						gameflag[1] = 1;
						gameflag[2] = 2;
						gameflag[3] = 3;
						gameflag[4] = 9;
						gameflag[5] = 10;
						gameflag[6] = 11;
						gameflag[7] = 12;
						gameflag[8] = 15;
						gameflag[9] = 16;
						gameflag[10] = 17;
						gameflag[11] = 18;
						gameflag[61] = 1;
						gameflag[60] = Volume;				//コンフィグの音量設定
						gameflag[70] = 1;
						gameflag[71] = 1;
						gameflag[100] = 0;
						gameflag[107] = 0;
						gameflag[108] = 0;
						gameflag[109] = 0;
						gameflag[110] = 0;
						gameflag[111] = 59;
						gameflag[112] = 59;
						gameflag[113] = 99;
						gameflag[120] = 1;	//ステージの初期化処理
						gameflag[121] = 1;
						gameflag[122] = 0;
						gameflag[123] = -1;
						gameflag[124] = 0;
						gameflag[125] = 0;
						gameflag[126] = 0;
						gameflag[127] = 0;
						gameflag[128] = 0;
						gameflag[129] = 0;
						gameflag[131] = 0;
						if (!lang_jp){
							gameflag[131] = 1;
						}
						gameflag[132] = 0;
						gameflag[133] = 0;
						gameflag[134] = 0;
						gameflag[135] = 0;
						gameflag[136] = 0;
						gameflag[137] = 1595959;
						gameflag[138] = 999;
						
						
						//ステージクリアしてる時間をUIに反映用
						for (int j = 1; j <= 100; j++){
							// Each stage's best time starts at the same placeholder value,
							// 1105959.
							gameflag[200 + j] = 1105959;
						}
						
						//ステージクリアしてるタップをUIに反映用
						for (int j = 1; j <= 100; j++){
							// Each stage's tap count starts at 99. A block of 100 entries is reset:
							// stages 1 to 50 of each set, the second set at an offset of 50.
							gameflag[300 + j] = 99;
						}
						
						//ステージクリアしてるかどうかチェック
						for (int j = 1; j <= 100; j++){
							gameflag[400 + j] = 0;
						}
					}				
					// A loaded config may hold a stage above the 50 that the selector allows, so
					// the value is clamped here.
					if (gameflag[120] > 50){
						gameflag[120] = 50;
					}					
					//キーの保存
					gameflag[0] = 0;
					// The key slots are rewritten after every load, so saved bindings never
					// override these defaults.
					gameflag[1] = 1;
					gameflag[2] = 2;
					gameflag[3] = 3;
					gameflag[4] = 9;
					gameflag[5] = 10;
					gameflag[6] = 11;
					gameflag[7] = 12;
					gameflag[8] = 15;
					gameflag[9] = 16;
					gameflag[10] = 17;
					gameflag[11] = 18;
					
					//音関係
					Set_Volume(gameflag[60]);
					// The menu does not run on the frame the config is loaded.
					return;
				}
			}else{
				//動いているタイトル画面
				if (IsPushKey(gameflag[0])){
				    soundPlaySe(5);
					// Up and down wrap mode through 0 to 5. For example, pressing up at 0 gives 5.
					mode -= 1;
					if (mode == -1){
						mode = 5;
					}
				}else if (IsPushKey(gameflag[1])){
				    soundPlaySe(5);
					mode += 1;
					if (mode == 6){
						mode = 0;
					}
				}
				
				if (IsPushKey(gameflag[2])){
					if ((mode == 0 || mode == 1)){
						soundPlaySe(5);
						// In modes 0 and 1 the stage wraps within 1 to min(gameflag[121], 50). For
						// example, with gameflag[121] at 5, pressing left at stage 1 gives 5.
						gameflag[120]-=1;
						if (gameflag[120] < 1){
							gameflag[120]=gameflag[121];								
							if (gameflag[120] > 50){
								gameflag[120] = 50;
							}
						}
					}
					if ((mode == 2)){
					    soundPlaySe(5);
						// In mode 2, gameflag[124] toggles between 0 and 1.
						gameflag[124]-- ;
						if (gameflag[124] < 0){
							gameflag[124] = 1;
						}
					}
				}else if (IsPushKey(gameflag[3])){
					if ((mode == 0 || mode == 1)){
					    soundPlaySe(5);
						// For example, with gameflag[121] at 5, pressing right at stage 5 gives 6,
						// which is over the limit, so the stage wraps to 1.
						gameflag[120] = gameflag[120] + 1;
						if (gameflag[120] > gameflag[121] || gameflag[120] > 50){
								gameflag[120] = 1;
 						 }
					}
					if ((mode == 2)){
					    soundPlaySe(5);
						gameflag[124]++;
						if (gameflag[124] > 1){
							gameflag[124] = 0;
						}
					}
				}
				
				//ホールド時の動作
				if (IsPressKey(gameflag[2])){
					// b[0] counts the frames a direction is held. Every 12 frames it resets and
					// repeats the same stage step that a press makes.
					b[0]++;
					if ((mode == 0 || mode == 1)){
						if (b[0] >= 12){
							b[0] = 0;
					        soundPlaySe(5);
							gameflag[120]-=1;
							if (gameflag[120] < 1){
								gameflag[120]=gameflag[121];
								if (gameflag[120] > 50){
									gameflag[120] = 50;
								}
							}
						}
					}
				}else if (IsPressKey(gameflag[3])){
					b[0]++;
					if ((mode == 0 || mode == 1)){
						if (b[0] >= 12){
							b[0] = 0;
					        soundPlaySe(5);
							gameflag[120] = gameflag[120] + 1;
							if (gameflag[120] > gameflag[121] || gameflag[120] > 50){
									gameflag[120] = 1;
								} 
						}
					}
				}else{
					// Letting go of both directions restarts the repeat delay.
					b[0] = 0;
				}
				
				//全体的な実行
				if (IsPushOKKey()){
					if (mode == 6){
						gameflag[123] = -1;
						gameflag[40] = 10;

						Set_Scene(0);//画面遷移						

						scene_exit = 0;
					}else if (mode == 5){
						gameflag[123] = -1;
						gameflag[40] = 3;
						
						Set_Scene(3);//画面遷移						
						
						scene_exit = 0;
					}else if (mode == 4){
						// Build the run state in gameflag2 first, then override it. Here
						// gameflag2[3] is forced to 1 and gameflag2[2] to 0, and gameflag[123]
						// keeps the chosen stage.
						ResetGameflag2();
						title_init_save_data();
						gameflag[125]            = 0;
						gameflag[123] = gameflag[120];
						gameflag[132] = 1;
						gameflag2[3] = 1;
						gameflag2[2] = 0;
						
						gameflag[70] = 1;
						gameflag[128] = 0;
						gameflag[129] = 0;
						
						// work.sav must be written before ResetGameflag2 runs again, because
						// item_wk.sav is then saved from whatever that reset leaves.
						SaveDataSet("work.sav",gameflag2);
						ResetGameflag2();
						SaveDataSet("item_wk.sav",gameflag2);
						

						//ゲームメイン画面へ移行
						gameflag[40] = 4;
						
						Set_Scene(2);//画面遷移						
						
						scene_exit = 0;
					}else if (mode == 3){
						gameflag[70]    = 1;
						
						Set_Scene(6);//画面遷移						
						
						scene_exit = 0;
					}else if (mode == 2){//リプレイ
						// Keep the chosen stage so it can be restored if no replay file is found.
						int w = gameflag[120];
							
						// With gameflag[124] at 0, the replay lookup uses stage 1 instead of the
						// chosen stage.
						if (gameflag[124] == 0){
							gameflag[120] = 1;
						}
						
						// replay_file_find returns 1 only when its file load reports success.
						if (replay_file_find() == 1){
							ResetGameflag2();
							title_init_save_data();
							gameflag[127] = 0;
							gameflag[125] = 0;
							gameflag[123] = gameflag[120];
							gameflag[132] = 1;
							gameflag[70] = 1;
							gameflag[128] = 0;
							gameflag[129] = 0;
							SaveDataSet("work.sav",gameflag2);
							ResetGameflag2();
							SaveDataSet("item_wk.sav",gameflag2);

							//ゲームメイン画面へ移行
							gameflag[40] = 4;
							Set_Scene(2);//画面遷移
							
							//タイトル画面終了
							scene_exit = 0;
						}else{
							//音を鳴らす
					        soundPlaySe(4);

							//ステージセレクトを戻す
							gameflag[120] = w;
						}
					}else if (mode == 1){
						ResetGameflag2();
						title_init_save_data();
						gameflag[127] = 0;
						gameflag[123] = -1;
						gameflag[132] = 0;
						gameflag[70] = 1;
						gameflag[128] = 1;
						gameflag[129] = 0;

						SaveDataSet("work.sav",gameflag2);
						ResetGameflag2();
						SaveDataSet("item_wk.sav",gameflag2);
						

						//ゲームメイン画面へ移行
						gameflag[40]    = 4;
						Set_Scene(2);//画面遷移						

						scene_exit = 0;
					}else if (mode == 0){
						ResetGameflag2();
						title_init_save_data();
						gameflag[127] = 0;
                        gameflag[123] = -1;
						gameflag[132] = 0;
						gameflag[70]        = 1;
						gameflag[128]            = 0;
						gameflag[129] = 0;

						SaveDataSet("work.sav",gameflag2);
						ResetGameflag2();
						SaveDataSet("item_wk.sav",gameflag2);
						
						gameflag[40]    = 4;
						
						scene_exit = 0;
						
						// Stages 1, 11, 21, 31 and 41 go to scene 7 first, and every other stage
						// goes straight to scene 2.
						if (gameflag[120] == 1 || gameflag[120] == 11 || gameflag[120] == 21 || gameflag[120] == 31 || gameflag[120] == 41){
							Set_Scene(7);
						}else{
							Set_Scene(2);
						}
					}
				}
			}
		}
		
		//それぞれを描いていく
		protected static void title_drow(){
			// An offset of 50 selects the second block of stored records, so the records for stage
			// s are read at index s + 50.
			int x = 0;
			
			if (gameflag[126]   == 1){
				x = 50;
			}
			
			ClearSecondary();
			
			if (title_no == 0){	
				// The backdrop scrolls up one pixel every 10 frames. It stops at -55 once a[0] is
				// capped at 550.
				Blt(1 , 0 , -(a[0] / 10));
				a[0]= a[0] + 1;
				if (a[0] >= 550){
					a[0] = 550;
				}
				title_kane_disp();
				if (!(inputinit)){
					// Before input starts, only the touch prompt is drawn, and which image appears
					// depends on GameSaveRequested.
					if(GameSaveRequested) Blt (21 , 0 , 0); //touch
					else Blt (20 , 0 , 0); //touch
				}else{
					Blt(2, 160, 240);

					caslanm+= 1;
					if (caslanm >= 40){
						caslanm = 0;
					}
					// caslanm runs from 0 to 39, and caslanm / 10 * 16 picks one of four 16-pixel
					// cursor frames at x = 0, 16, 32 and 48. The cursor sits at 352 + mode * 16.
					BltRect(3, 260, 352 + mode * 16, caslanm / 10 * 16, 0, 16, 16);

					BltNumericImage2(gameflag[120], 2, 390, 360, 18, 0, 0, 10, 8);
					BltRect(18 , 390 , 392 , 0 , 56 + gameflag[124] * 8 , 100 , 8);
					BltRect(18 , 5 , 470 , 0 , 24 , 100 , 8);
					BltRect(18 , 50 , 470 , 0 , 8 , 100 , 8);
					
					// The stored time is split with get2keta using divisors 1, 100 and 10000, and
					// each part is drawn as two digits from right to left.
					int ckm = get2keta(gameflag[200 + gameflag[120] + x],1);
					BltNumericImage(ckm, 2, 110, 470 , 18 , 0 , 0 , 10 , 8);
					ckm = get2keta(gameflag[200 + gameflag[120] + x],100);
					BltNumericImage(ckm, 2, 80 , 470 , 18 , 0 , 0 , 10 , 8);
					ckm = get2keta(gameflag[200 + gameflag[120] + x],10000);
					BltNumericImage(ckm, 2, 50 , 470 , 18 , 0 , 0 , 10 , 8);
					BltRect(18 , 150 , 470 , 0 , 80 , 100 , 8);
	
					BltNumericImage2(gameflag[300 + gameflag[120] + x], 3, 240, 470 , 18 , 0 , 0 , 10 , 8);
				}
				
			}
		}		
		
		
		/// <summary>
		/// Fills gameflag2 with the starting run values. gameflag2[2] is 2 for the second record
		/// set and 1 otherwise, and gameflag2[3] is the selected stage.
		/// </summary>
		protected static void title_init_save_data(){
			gameflag2[0] = 256;
			gameflag2[1] = 48;
			
			if (gameflag[126]   == 1){
				gameflag2[2] = 2;
			}else{
				gameflag2[2] = 1;
			}
			
			gameflag2[3] = gameflag[120];
			gameflag2[4] = 0;
			gameflag2[5] = 3;
			gameflag2[6] = 3;
			gameflag2[7] = 0;
			gameflag2[8] = 0;
			gameflag2[9] = 0;
			gameflag2[10] = 0;
			
			gameflag2[20] = 0;
			gameflag2[21] = 0;
			gameflag2[22] = 0;
			gameflag2[30] = 0;
			
			gameflag2[31] = 0;
			gameflag2[32] = 0;
			gameflag2[33] = 0;
			gameflag2[34] = 0;
			
			gameflag2[40] = 0;
			gameflag2[41] = 0;
			gameflag2[42] = 0;
			gameflag2[43] = 0;
		}
		
		
		/// <summary>
		/// Uses a pool of 20 objects with 10 ints each, starting at kane[i * 10]. Field 0 is the
		/// active flag, fields 1 and 2 are the position, field 5 is a frame counter, field 6 is the
		/// speed and field 9 is the bounce budget. The first free slot is taken, and if all 20 are
		/// active the call does nothing.
		/// </summary>
		protected static void title_kane_set(int x,int y){
			int i;
			for (i = 0; i < 20; i++){
				if (kane[i * 10] == 0){
					kane[i * 10]= 1;
					kane[1 + i * 10] = x;
					kane[2 + i * 10] = y;
					
					kane[4 + i * 10] = 0;
					kane[3 + i * 10] = 0;
					kane[5 + i * 10] = 0;
					kane[6 + i * 10] = 0;
					kane[7 + i * 10] = 0;
					kane[8 + i * 10] = 0;
					kane[9 + i * 10] = 6;
					break;
				}
			}
		}
		
		protected static void  title_kane_disp(){
			int i;
			for (i = 0; i < 20; i++){
				if (kane[i * 10] == 1){
					// The object is drawn at screen y = 150 - y, so a smaller y is lower on
					// screen.
					BltRect(7 , kane[1 + i * 10] , -kane[2 + i * 10] + 300 - 150 , 0 , 0 , 600 , 100);
					title_k_jmp(i);
				}
			}
		}
		
		/// <summary>
		/// Moves one object by the cube of its negated speed divided by 25. A speed of 10 marks the
		/// object as resting.
		/// </summary>
		protected static void  title_k_jmp(int i){
			int w;
			
			// Each time it rests, the object takes its remaining budget as a new upward speed, and
			// the budget drops by one. Bounces weaken from 6 to 5, 4 and so on, and at 0 the
			// object stays at rest.
			if (kane[6 + i * 10] == 10){
				if (kane[9 + i * 10] > 0){
					kane[6 + i * 10] =kane[9 + i * 10];
					kane[9 + i * 10] =kane[9 + i * 10] - 1; 				
				}
				return;
			}
			
			// The speed changes only once in every 10 calls, when this counter wraps to 0.
			kane[5 + i * 10] = kane[5 + i * 10] + 1;
			if (kane[5 + i * 10] >= 10){
				kane[5 + i * 10] = 0;
			}
			
			if (kane[5 + i * 10] == 0){
				// The speed falls by 3 in steps, and values in (-2, 2] jump to -3. For example, a
				// speed of 6 becomes 3, then -3 (since 0 is in that range), then -6, then is
				// clamped at -8.
				kane[6 + i * 10] = kane[6 + i * 10] - 3;
				if (kane[6 + i * 10] <= 2 && kane[6 + i * 10] > -2)
				{
					kane[6 + i * 10] =-3;
				}
				if (kane[6 + i * 10] < -8)
				{
					kane[6 + i * 10] =-8;
				}
			}
			
			// For a speed of 6 the result is -216, and -216 / 25 truncates to -8, so y rises by 8.
			// For a speed of -8 the result is 512, and y drops by 20.
			w = -kane[6 + i * 10] * -kane[6 + i * 10] * -kane[6 + i * 10];
			kane[2 + i * 10] = kane[2 + i * 10] - w / 25;
			
			// Falling below y = 140 counts as landing and sets the resting marker.
			if (kane[2 + i * 10] < 140){
				kane[6 + i * 10] =10;
			}
		}
		
		/// <summary>
		/// Also sets stage to 1 or 2 from gameflag[126] as a side effect. The loaded contents are
		/// discarded, so only the success of the load matters: it returns 0 when SaveDataGet
		/// reports nonzero and 1 otherwise.
		/// </summary>
		protected static int replay_file_find(){
			int w = 1;
			
			stage = 1;
			if (gameflag[126]   == 1){
				stage = 2;
			}
			int[] key_config = new int[10];
			if (SaveDataGet("1replay_data_" + gameflag[120] + ".dat",key_config) != 0){
				w = 0;
			}			
			
			return (w);
		}
		
		/// <summary>
		/// Works like replay_file_find but looks for the file name with the "_j" prefix.
		/// </summary>
		protected static int replay_file_find2(){
			int w = 1;
			
			stage = 1;
			
			if (gameflag[126]   == 1){
				stage = 2;
			}
			
			int[] key_config = new int[10];
			if (SaveDataGet("1replay_data_j" + gameflag[120] + ".dat",key_config) != 0){
				w = 0;
			}			
			
			return (w);
		}
		
		
		protected static void  option_init(){
			scene_exit = 1;

			mode = 0;
			ag = 0;

			Array.Clear(selct, 0, selct.Length); 
			Array.Clear(bak_scl, 0, bak_scl.Length); 
			Array.Clear(bak_count, 0, bak_count.Length); 
			Array.Clear(a, 0, a.Length); 
			Array.Clear(b, 0, b.Length); 
			Array.Clear(tolal_time, 0, tolal_time.Length); 
			Array.Clear(tolal_time2, 0, tolal_time2.Length); 
			Array.Clear(tolal_time3, 0, tolal_time3.Length); 
			Array.Clear(target_save, 0, target_save.Length); 
			
			// target_save receives the "target" resource, and its records are totalled the same
			// way as the player's own.
			ResDataGet("target", target_save);
			
			tolal_time[0] = 0;
			tolal_time[1] = 0;
			tolal_time[2] = 0;
			
			// Sums the three time parts for stages 1 to 50, carrying at 60 from the lowest part to
			// the middle part and from the middle part to the top part. For example, parts of 40
			// and 30 give 70, which becomes 10 and carries 1. gameflag[250 + w] feeds tolal_time2
			// for the second set.
			int w = 1;
			while (w <= 50){
				int e = get2keta(gameflag[200 + w],1);
				tolal_time[0] = tolal_time[0] + e;
				if (tolal_time[0] >= 60){
					tolal_time[0] = tolal_time[0] - 60;
					tolal_time[1]++;
				}
				
				e = get2keta(gameflag[200 + w],100);
				tolal_time[1] = tolal_time[1] + e;
				if (tolal_time[1] >= 60){
					tolal_time[1] = tolal_time[1] - 60;
					tolal_time[2]++;
				}
				
				e = get2keta(gameflag[200 + w],10000);
				tolal_time[2] = tolal_time[2] + e;
				// When the top part reaches 999, the whole total is pinned to 999:59:59.
				if (tolal_time[2] >= 999){
					tolal_time[2] = 999;
					tolal_time[1] = 59;
					tolal_time[0] = 59;
				}
				
				
				e = get2keta(gameflag[250 + w],1);
				tolal_time2[0] = tolal_time2[0] + e;
				if (tolal_time2[0] >= 60){
					tolal_time2[0] = tolal_time2[0] - 60;
					tolal_time2[1]++;
				}
				
				e = get2keta(gameflag[250 + w],100);
				tolal_time2[1] = tolal_time2[1] + e;
				if (tolal_time2[1] >= 60){
					tolal_time2[1] = tolal_time2[1] - 60;
					tolal_time2[2]++;
				}
				
				e = get2keta(gameflag[250 + w],10000);
				tolal_time2[2] = tolal_time2[2] + e;
				if (tolal_time2[2] >= 999){
					tolal_time2[2] = 999;
					tolal_time2[1] = 59;
					tolal_time2[0] = 59;
				}
 				w++;
			}
			// Element 3 of each total holds the summed tap counts of stages 1 to 50.
			tolal_time[3] = 0;
			w = 1;
			while (w <= 50){
				tolal_time[3] = tolal_time[3] + gameflag[300 + w];
				tolal_time2[3] = tolal_time2[3] + gameflag[350 + w];
				w++;
			} 

			tolal_time3[0] = 0;
			tolal_time3[1] = 0;
			tolal_time3[2] = 0;
			tolal_time3[3] = 0;
			w = 1;
			while (w <= 50){
				int e = get2keta(target_save[200 + w],1);
				tolal_time3[0] = tolal_time3[0] + e;
				if (tolal_time3[0] >= 60){
					tolal_time3[0] = tolal_time3[0] - 60;
					tolal_time3[1] = tolal_time3[1] + 1;
				}
				
				e = get2keta(target_save[200 + w],100);
				tolal_time3[1] = tolal_time3[1] + e;
				if (tolal_time3[1] >= 60){
					tolal_time3[1] = tolal_time3[1] - 60;
					tolal_time3[2] = tolal_time3[2] + 1;
				}
				
				e = get2keta(target_save[200 + w],10000);
				tolal_time3[2] = tolal_time3[2] + e;
				if (tolal_time3[2] >= 999){
					tolal_time3[2] = 999;
					tolal_time3[1] = 59;
					tolal_time3[0] = 59;
				}
 				w++;
			}
			tolal_time3[3] = 0;
			
			w = 1;
			while (w <= 50){
				tolal_time3[3] = tolal_time3[3] + target_save[300 + w];
 				w++;
			}
			
			// selct[2] to selct[4] mirror the three settings that leaving the options screen
			// writes back to gameflag.
			selct[2]=gameflag[133];
			selct[3]=gameflag[134];
			selct[4] = gameflag[131];
		}
		
		protected static void  option_relese(){
			for (int i = 0; i < 100; i++){
				ReleaseBitmap(i);
			}
			soundStopBgm(0);
		}

		protected static void  option_keys(){
			// ag is 0 in the menu and 1 while the image viewer of mode 5 is open. Moving the
			// cursor and resetting records only work in the menu.
			if (ag == 0){
				// Holding both keys clears every time, tap and clear record, and it repeats on
				// each frame they stay held.
				if (IsPressKey(gameflag[10]) && IsPressKey(gameflag[11])){
					int w = 1;
					while (w <= 100){
						gameflag[200 + w] = 1105959;
						w++;
					}
					
					w = 1;
					while (w <= 100 ){
						gameflag[300 + w] = 99;
						w++;
					}
					
					w = 1;
					while (w <= 100 ){
						gameflag[400 + w] = 0;
						w++;
					}
				}
				
				if (IsPushKey(gameflag[0])){
				    soundPlaySe(5);
					mode-= 1;
					// The cursor rows are 0 to 6 plus 15. Moving up from 15 gives 14, which is
					// mapped to 6, and moving down from 6 gives 7, which is mapped to 15. Both
					// ends wrap.
					if (mode == 14){
						mode = 6;
					}
					if (mode <= -1){
						mode = 15;
					}
				}else if (IsPushKey(gameflag[1])){
				    soundPlaySe(5);
					mode+= 1;
					if (mode == 7){
						mode = 15;
					}
					if (mode >= 16){
						mode = 0;
					}
				}
			}
			
			if (IsPushKey(gameflag[2])){
				soundPlaySe(5);
				// selct[mode] never goes below 0, and its upper limits are 6, 20, 1, 1, 1 and 18
				// for modes 0 to 5.
				selct[mode]-=1;
				if (selct[mode] < 0){
					selct[mode] = 0;
				}
				if (mode == 5 && ag == 1){
					// In the viewer, changing the value reloads option image n into slot 10.
					LoadBitmap("/Application/Content/image/option/"+ selct[mode] + ".png", 10 , false);
				}
				
				
			}else if (IsPushKey(gameflag[3])){
				soundPlaySe(5);
				selct[mode]+=1;
				if (mode == 0){
					if (selct[mode] > 6){
						selct[mode] = 6;
					}
				}
				if (mode == 1){
					if (selct[mode] > 20){
						selct[mode] = 20;
					}
				}
				if (mode == 2){
					if (selct[mode] > 1){
						selct[mode] = 1;
					}
				}
				if (mode == 3){
					if (selct[mode] > 1){
						selct[mode] = 1;
					}
				}
				if (mode == 4){
					if (selct[mode] > 1){
						selct[mode] = 1;
					}
				}
				if (mode == 5 && selct[mode] > 18) selct[mode] = 18;
				if (mode == 5 && ag == 1){
					if (selct[mode] > 18){
						selct[mode] = 18;
					}
					
					LoadBitmap("/Application/Content/image/option/"+ selct[mode] + ".png", 10 , false);
				}
			}
			
			if (IsPushOKKey()){
				if (mode == 15){//もどる
					gameflag[133]      = selct[2];
					gameflag[134]      = selct[3];
					gameflag[131]       = selct[4];
					// Confirming on row 15 is the only place here where the settings are written
					// to config.sav.
					SaveDataSet("config.sav",gameflag);
					gameflag[40] = 1;
					Set_Scene(1);
					scene_exit = 0;
				}else if (mode == 6){
					// Row 6 needs gameflag[100] to be 1, and otherwise plays sound 4 instead.
					if (gameflag[100] == 1){
						gameflag[133]      = selct[2];
						gameflag[134]      = selct[3];
						gameflag[131]       = selct[4];							
						gameflag[40] = 5;
						Set_Scene(4);
						scene_exit = 0;
					}else{
						//音を鳴らす
					    soundPlaySe(4);
					}
				}else if (mode == 5){
					ag = 1;
					LoadBitmap("/Application/Content/image/option/"+ selct[mode] + ".png", 10 , false);
				}else if (mode == 1){
					soundPlaySe(selct[mode]);
				}else if (mode == 0){
					soundStopBgm(0);
					soundPlayBgm(selct[mode]);
				}
			}
			
			if (IsPushCancelKey()){
				// Cancel resets rows 2 to 4 to 0, stops the test sound or music on rows 1 and 0,
				// and always closes the viewer.
				if (mode != 13 && mode != 6){
					if (mode == 5){
						ag = 0;
					}else if (mode == 4){
						selct[mode] = 0;
					}else if (mode == 3){
						selct[mode] = 0;
					}else if (mode == 2){
						selct[mode] = 0;
					}else if (mode == 1){
						soundStopSeAll();
					}else if (mode == 0){
						soundStopBgm(0);
					}
				}
				
				if (ag == 1){
					ag = 0;
				}
			}
		}
		
		protected static void  option_drow(){
			ClearSecondary();
			// a[0] scrolls the tiled backdrop diagonally through 0 to 100 pixels. a[1] drives the
			// four-frame cursor, as on the title screen.
			a[0]+= 1;
			if (a[0] > 100){
				a[0] = 0;
			}
			a[1]+= 1;
			if (a[1] >= 40){
				a[1] = 0;
			}		
			
			// The loops draw a grid of 10 by 7 tiles, each 100 pixels apart.
			for (int j = 0; j < 10; j++){
				for (int w = 0; w < 7; w++){
					Blt(5 , j * 100 - a[0] , w * 100 - a[0]);
				}
			}

			if (ag == 0){
				BltRect(3, 80 , 112 + mode * 16, a[1] / 10 * 16, 0 , 16 , 16);
				Blt(7, 0, 0);
				BltRect(3, 80 , 112 + mode * 16, a[1] / 10 * 16, 0 , 16 , 16);
				
				for (int j = 0; j < 2; j++){
					BltNumericImage(selct[j],2, 400, (56 + j * 8) * 2 , 6 , 0 , 0, 20 , 16);
				}
				
				BltRect(9 , 400 , 144 , 0 , selct[2] * 16 , 200 , 16);
				BltRect(9 , 400 , 160 , 0 , selct[3] * 16 , 200 , 16);
				// Setting 4 reads its labels 32 pixels further down the sheet than settings 2 and
				// 3.
				BltRect(9 , 400 , 176 , 0 , selct[4] * 16 + 32 , 200 , 16);
				
				
				// Draws gameflag[110], [109] and [108] as one three-part time, followed by the
				// totals from option_init.
				BltNumericImage2(gameflag[110], 3, 400, 240, 6, 0, 0, 20, 16);
				BltNumericImage(gameflag[109], 2, 500, 240, 6, 0, 0, 20, 16);
				BltNumericImage(gameflag[108], 2, 560, 240, 6, 0, 0, 20, 16);
				
				BltNumericImage2(tolal_time[2], 3, 400, 256, 6, 0, 0, 20, 16);
				BltNumericImage(tolal_time[1], 2, 500, 256, 6, 0, 0, 20, 16);
				BltNumericImage(tolal_time[0], 2, 560, 256, 6, 0, 0, 20, 16);
				
				BltNumericImage2(tolal_time[3], 4, 380, 272, 6, 0, 0, 20, 16);
					
				BltNumericImage2(tolal_time3[2], 3, 400, 272 + 16, 6, 0, 0, 20, 16);
				BltNumericImage(tolal_time3[1], 2, 500, 272 + 16, 6, 0, 0, 20, 16);
				BltNumericImage(tolal_time3[0], 2, 560, 272 + 16, 6, 0, 0, 20, 16);
				BltNumericImage2(tolal_time3[3], 4, 380, 304, 6, 0, 0, 20, 16);
			}else{
				Blt(10, 0, 0);
			
				BltNumericImage(selct[mode],2, 600, 460, 6, 0, 0, 20, 16);
			}
		}
		
		
		protected static void  demo_init(){
			scene_exit = 1;
			// gameflag[131] picks the image folder. Its default is 0 when lang_jp is set and 1
			// otherwise.
			LoadBitmap("/Application/Content/image/demo" + gameflag[131] + "/demo1_1.png" , 1 , true);
			LoadBitmap("/Application/Content/image/demo" + gameflag[131] + "/demo1_2.png" , 2 , true);
			LoadBitmap("/Application/Content/image/demo0/mesh.png" , 20 , true);

			// Every stage range from 1 to 50 plays the same track, and only when gameflag[70] is
			// 0.
			if (gameflag[70] == 0){
				if (gameflag[120] > 0 && gameflag[120] <= 10){
					soundPlayBgm(0);
				}
				if (gameflag[120] > 10 && gameflag[120] <= 20){
					soundPlayBgm(0);
				}
				if (gameflag[120] > 20 && gameflag[120] <= 30){
					soundPlayBgm(0);
				}
				if (gameflag[120] > 30 && gameflag[120] <= 40){
					soundPlayBgm(0);
				}
				if (gameflag[120] > 40 && gameflag[120] <= 50){
					soundPlayBgm(0);
				}
			}
			
			demo = 0;
		}
		
		protected static void  demo_relese(){
			for (int i = 0; i < 100; i++){
				ReleaseBitmap(i);
			}
			soundStopBgm(0);
		}
		
		/// <summary>
		/// The first OK press skips to page two, and the next one leaves. The demo also ends by
		/// itself at 2400 frames or on cancel.
		/// </summary>
		protected static void  demo_keys(){
			if (IsPushOKKey()){
				if (demo < demoend_timevalue){
					demo = demoend_timevalue;
				}else {
					Set_Scene(2);
					scene_exit = 0;
				}
			}
			
			if (demo >= demoend_timevalue * 2){
				Set_Scene(2);
				scene_exit = 0;
			}
			
			if (IsPushCancelKey()){
				Set_Scene(2);
				scene_exit = 0;
			}
			
			// For stages 11 to 50, the demo leaves on the first call, so only stages 1 to 10 show
			// it.
			if (gameflag[120] > 10 && gameflag[120] <= 20){
				Set_Scene(2);
				scene_exit = 0;
			}
			if (gameflag[120] > 20 && gameflag[120] <= 30){
				Set_Scene(2);
				scene_exit = 0;
			}
			if (gameflag[120] > 30 && gameflag[120] <= 40){
				Set_Scene(2);
				scene_exit = 0;
			}
			if (gameflag[120] > 40 && gameflag[120] <= 50){
				Set_Scene(2);
				scene_exit = 0;
			}
		}
		
		protected static void  demo_drow(){
			ClearSecondary();
			demo+=1;

			//デモの表示
			if (gameflag[120] > 0 && gameflag[120] <= 10){
				Blt(11 , 0 , 0);
				Blt(20 , 0 , 0);
				
				// Page one is shown for frames below 1200 and page two below 2400. From 2400 on
				// only the backdrop layers are drawn.
				if (demo < demoend_timevalue){
					Blt(1, 0, 0);
				}else if (demo < demoend_timevalue * 2){
					Blt(2, 0, 0);
				}
			}
		}		
		protected static void  ending_init(){
			int x;
			int y;
			int w;
			int e = 0;
			// tx counts within a group of 10 stages and e counts the groups.
			int tx = 0;

			y = 0;
			x = 0;
			end_type = 0;
			if (gameflag[126]   == 1){
				x = 50;
			}
			
			scene_exit = 1;
			Array.Clear(target_save, 0, target_save.Length); 
			Array.Clear(demo_end, 0, demo_end.Length); 
			
			// The images for 1 to 4 follow the language folder, and the rest always come from
			// end0.
			LoadBitmap("/Application/Content/image/end" + gameflag[131] + "/" + 1  + ".png" , 2 , true);
			LoadBitmap("/Application/Content/image/end" + gameflag[131] + "/" + 2 + ".png" , 3 , true);
			LoadBitmap("/Application/Content/image/end" + gameflag[131] + "/" + 3 + ".png" , 4 , true);
			LoadBitmap("/Application/Content/image/end" + gameflag[131] + "/" + 4 + ".png" , 5 , true);
			LoadBitmap("/Application/Content/image/end" + 0 + "/" + 5 + ".png" , 6 , true);
			LoadBitmap("/Application/Content/image/end" + 0 + "/" + 6 + ".png" , 7 , true);
			
			LoadBitmap("/Application/Content/image/end0/end1.png" , 10 , true);
			LoadBitmap("/Application/Content/image/end0/end1_1.png" , 12 , true);
			LoadBitmap("/Application/Content/image/end0/end1_2.png" , 13 , true);
			LoadBitmap("/Application/Content/image/end0/end1_3.png" , 14 , true);

			LoadBitmap("/Application/Content/image/end0/end1_4.png" , 15 , true);
			LoadBitmap("/Application/Content/image/end0/end1_5.png" , 16 , true);
			LoadBitmap("/Application/Content/image/end0/end1_6.png" , 17 , true);
			LoadBitmap("/Application/Content/image/end0/end1_6_2.png" , 18 , true);
			LoadBitmap("/Application/Content/image/end0/end_effect.png" , 50 , true);
			
			soundSetVolumeMasterBgm(1 * 100);
			soundPlayBgm(6);			
			
			ResDataGet("target", target_save);
			y = 0;
			e = 0;
			while (e < 5){
				tx = 0;
				while (tx < 10){
 					// w runs from 1 to 50. For example, e = 4 and tx = 9 give 50. Adding x reads
 					// the clear flags of the selected record set.
 					w = e * 10 + (tx + 1);
					if (gameflag[400 + w + x] != 0){
						y++;
					}
 					tx++;
				}
 				e++;
			}
			
			// The ending type is 1 only when all 50 stages of the set are marked as cleared.
			if (y == 50){
				end_type = 1;
			}
		}
		
		
		protected static void  ending_relese(){
			for (int i = 0; i < 100; i++){
				ReleaseBitmap(i);
			}
			soundStopBgm(0);
			// The records are written to config.sav when the ending screen is released.
			SaveDataSet("config.sav",gameflag);
		}
		
		protected static void  ending_keys(){
			// Pressing either key advances demo_end[1] and restarts the counter in demo_end[0].
			if (IsPushKey(gameflag[4]) || IsPushKey(gameflag[5])){//OK
				demo_end[0] = 0;
				demo_end[1]+= 1;
			}
		}
				
	}
}
