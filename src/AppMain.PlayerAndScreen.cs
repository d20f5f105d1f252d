/*
 * Moves the player through a tile map and draws the player and the screen each frame. It also
 * saves progress. The code shares static arrays. `player` holds position, velocity, animation and
 * timers. `map1` is a grid of tile codes. `MapInfo` holds map size. `item` and `enemy` are flat
 * arrays of fixed-size records. Map rows are found with `MapInfo[1]` minus y/32, so player y grows
 * upward. `jmp` applies vertical motion and lands on tiles or item platforms. `idou_l` and
 * `idou_r` stop sideways motion at walls. `act_drow` picks, by scene number `sn`, which key
 * handlers, movement and draw calls run, and in what order.
 */
namespace GREEN_ISLAND {
	public partial class AppMain {

		/// <summary>
		/// Returns 0 when something blocks the way up, otherwise 1. A blocker is a solid tile
		/// (codes 100–119 or 200–219) in the row just above the head, or an item found by
		/// `item_up2`. Both probe columns are pulled 2 px inside the body edges. For example,
		/// `player[0]`=100 and `char_size[2]`=8 give column (100+8+2)/32 = 3.
		/// </summary>
		protected static int jmp_st()
		{
			int in_x1 = 0;
			int in_x2 = 0;
			int px_miny;
			int x = 1;

			in_x1 = (player[0] + char_size[2] + 2) / 32;
			in_x2 = (player[0] + char_size[3] - 2) / 32;
			px_miny = MapInfo[1] - (player[1] + char_size[1] + 32) / 32;
			if ((map1[in_x1 + px_miny * MapInfo[0]] >= 100 && map1[in_x1 + px_miny * MapInfo[0]] <= 119) ||
				(map1[in_x1 + px_miny * MapInfo[0]] >= 200 && map1[in_x1 + px_miny * MapInfo[0]] <= 219) ||
				(map1[in_x2 + px_miny * MapInfo[0]] >= 100 && map1[in_x2 + px_miny * MapInfo[0]] <= 119) ||
				(map1[in_x2 + px_miny * MapInfo[0]] >= 200 && map1[in_x2 + px_miny * MapInfo[0]] <= 219)) {
				x = 0;
			}
			else if (item_up2() != -1)
			{
				x = 0;
			}

			return (x);
		}

		protected static void jmp() {
			int in_x1;
			int in_x2;
			int px_y;
			int px_miny;
			
			// `player[13]` cycles 0..9. The velocity below changes only when it wraps to 0, which
			// is once every ten calls.
			player[13]++;
			if (player[13] >= 10) player[13] = 0;
			// State 41 freezes vertical motion. It sets the grounded value 10 and skips all
			// movement.
			if (player[2] == 41) {
				player[18] = 0;
				player[28] = 0;
				player[14] = 10;
				return;
			}
			
			in_x1 = (player[0] + char_size[2]) / 32;
			in_x2 = (player[0] + char_size[3]) / 32;
			// The row is taken from y plus `char_size[1]`-5. Both the support test and the landing
			// test use this same row.
			px_miny = MapInfo[1] - (player[1] + (char_size[1] - 5)) / 32;
			//判定（通らない）
			
			if (player[14] == 10 ) {
				if ((map1[in_x1 + px_miny * MapInfo[0]] < 100 || 
					 map1[in_x1 + px_miny * MapInfo[0]] > 119 )&&
					(map1[in_x2 + px_miny * MapInfo[0]] < 100 || 
					 map1[in_x2 + px_miny * MapInfo[0]] > 119 )&&
					(map1[in_x1 + px_miny * MapInfo[0]] < 200 || 
					 map1[in_x1 + px_miny * MapInfo[0]] > 219 )&&
					(map1[in_x2 + px_miny * MapInfo[0]] < 200 || 
					 map1[in_x2 + px_miny * MapInfo[0]] > 219 )&&
					(map1[in_x1 + px_miny * MapInfo[0]] < 600 || 
					 map1[in_x1 + px_miny * MapInfo[0]] > 619 )&&
					(map1[in_x2 + px_miny * MapInfo[0]] < 600 || 
					 map1[in_x2 + px_miny * MapInfo[0]] > 619 )
					||(player[1]%32 != 0)) {
					if (item_up() != -1)
					{
						player[1] = item_up();
						player[14] = 10;
						return;
					}
					if (player[2] == 0 || player[2] == 1) {
						player[10] = 0;
						player[11] = 0;
						player[2] = 21;
					}
					player[14] = -1;
					player[13] = 0;
					if (player[2] == 31) {
					}
				}
				else return;
			}
			else {
				if (player[2] == 0 || player[2] == 1) {
					player[10] = 0;
					player[11] = 0;
					player[2] = 21;
				}
			}
			
			// The velocity drops by 2 every tenth frame. Values in (-2,2] snap to -1, so it never
			// rests at 0 or 2 while airborne. The floor of -4 caps fall speed.
			if (player[13] == 0) {
				player[14] = player[14] - 2;
				if (player[14] <= 2 && player[14] > -2 ) player[14] = -1;
				if (player[14] < -4) player[14] = -4;
			}
			// Unary minus binds first, so this equals -(v³). Subtracting it later adds v³/divisor
			// to y. For example, v=8 gives -512; divided by 20 and truncated that is -25, so y
			// rises by 25. With v=-4 the value is 64, so y drops by 3.
			int sagyou = -player[14] * -player[14] * -player[14];
			
			in_x1 = (player[0] + char_size[2]) / 32;
			in_x2 = (player[0] + char_size[3]) / 32;
			px_miny = MapInfo[1] - (player[1] + (char_size[1] - 5)) / 32;
			// Tile codes 318/319, 418/419 and 718/719 at the probe row slow motion. Rising uses
			// divisor 15 and falling uses divisor 50, instead of 20 for both.
			if (map1[in_x1 + px_miny * MapInfo[0]] == 319 || 
				map1[in_x2 + px_miny * MapInfo[0]] == 319 || 
				map1[in_x1 + px_miny * MapInfo[0]] == 419 || 
				map1[in_x2 + px_miny * MapInfo[0]] == 419 || 
				map1[in_x1 + px_miny * MapInfo[0]] == 318 || 
				map1[in_x2 + px_miny * MapInfo[0]] == 318 || 
				map1[in_x1 + px_miny * MapInfo[0]] == 418 || 
				map1[in_x2 + px_miny * MapInfo[0]] == 418 || 
				map1[in_x1 + px_miny * MapInfo[0]] == 719 || 
				map1[in_x2 + px_miny * MapInfo[0]] == 719 || 
				map1[in_x1 + px_miny * MapInfo[0]] == 718 || 
				map1[in_x2 + px_miny * MapInfo[0]] == 718) {
				if (player[14] > 0) player[1] = player[1] - (sagyou / 15); else player[1] = player[1] - (sagyou / 50);
			}
			else {
				player[1] = player[1] - (sagyou / 20);
			}
			// At or above the top of the map, collision is skipped for this frame.
			if (player[1] >= MapInfo[3] - (char_size[1])) return;
			
			px_y = MapInfo[1] - (player[1] + (char_size[1]) + 32) / 32;
			// When falling, the row from before the move is tested. Landing snaps y down to a 32
			// px multiple: floor((y+`char_size[1]`-5)/32)*32. For example, a sum of 70 gives y=64.
			// Landing then restores the grounded value 10 and clears `player[18]` and
			// `player[28]`.
			if (player[14] <= 0) {
				if ((map1[in_x1 + px_miny * MapInfo[0]] >= 100 && map1[in_x1 + px_miny * MapInfo[0]] <= 119) ||
					(map1[in_x1 + px_miny * MapInfo[0]] >= 200 && map1[in_x1 + px_miny * MapInfo[0]] <= 219) ||
					(map1[in_x2 + px_miny * MapInfo[0]] >= 100 && map1[in_x2 + px_miny * MapInfo[0]] <= 119) ||
					(map1[in_x2 + px_miny * MapInfo[0]] >= 200 && map1[in_x2 + px_miny * MapInfo[0]] <= 219) ||
					(map1[in_x1 + px_miny * MapInfo[0]] >= 600 && map1[in_x1 + px_miny * MapInfo[0]] <= 619) ||
					(map1[in_x2 + px_miny * MapInfo[0]] >= 600 && map1[in_x2 + px_miny * MapInfo[0]] <= 619)) {
					
						player[1] = (MapInfo[1] - px_miny) * 32;
						player[14] = 10;
						player[18] = 0;
						player[28] = 0;
						// Landing feedback only plays when `player[21]` is 0. Only in this tile
						// branch does the sound also need `player[8]` > 0. States 31 and 32 keep
						// their animation; other states return to state 0.
						if (player[21] == 0) {
							p_jump_f_set(player[0], player[1]);
							if (player[8] > 0) {
								soundPlaySe(3);
								se_wav(9);
							}
							if (player[2] != 31 && player[2] != 32) {
								player[2] = 0;
								player[11] = 0;
							}
						}
				}
				else if (item_up() != -1)
				{
					player[1] = item_up();
					player[14] = 10;
					player[18] = 0;
					player[28] = 0;
					if (player[21] == 0) {
						p_jump_f_set(player[0], player[1]);
						soundPlaySe(3);
					se_wav(9);
						if (player[2] != 31 && player[2] != 32) {
							player[2] = 0;
							player[11] = 0;
						}
					}
				}
			}
			else if ((map1[in_x1 + px_y * MapInfo[0]] >= 100 && map1[in_x1 + px_y * MapInfo[0]] <= 119) ||
					(map1[in_x1 + px_y * MapInfo[0]] >= 200 && map1[in_x1 + px_y * MapInfo[0]] <= 219) ||
					(map1[in_x2 + px_y * MapInfo[0]] >= 100 && map1[in_x2 + px_y * MapInfo[0]] <= 119) ||
					(map1[in_x2 + px_y * MapInfo[0]] >= 200 && map1[in_x2 + px_y * MapInfo[0]] <= 219)) {
						player[13] = 0;
						player[14] = -3;
			}
			else if (item_up2() != -1)
			{
				player[1] = item_up2();
				player[13] = 0;
				player[14] = -3;
			}
			// Falling below y=-14 only counts when `map_data[2]` is 0. `player[17]` acts as a
			// 120-frame guard, so `player[8]` drops once per fall. If `player[8]` is still
			// positive, the player moves back to the point stored in `player[15]` and
			// `player[16]`. Otherwise y is held at -14.
			if (player[1] <= -14 && map_data[2] == 0) {
				if (player[8] > 0) {
					if (player[17] == 0) {
						player[17] = 120;
						player[8] = player[8] - 1 ;
						se_wav(1);
					}
					if (player[8] > 0) {
						player[0] = (player[15]);
						player[1] = (player[16]);
						wait_scl2(save_data[3],player[0],player[1]);
					}
					else {
						player[1] = -14;
					}
				}
				else {
					player[1] = -14;
				}
			}
			
		}
		
		/// <summary>
		/// Checks a leftward move of `player[29]` pixels. Tiles are tested at the left edge in two
		/// rows: half the body height up, and 5 px up. A blocking hit snaps x and cancels the
		/// pending move by setting `player[29]` to 0.
		/// </summary>
		protected static void idou_l() {
			int in_x;
			int px,py,pz;
			int x,y;
			
			in_x = (player[0] + char_size[2] + player[29]) / 32;
			py = MapInfo[1] - (player[1] + 32 + (char_size[1]/2) ) / 32;
			pz = MapInfo[1] - (player[1] + 32 + 5 ) / 32;
			// Above the map top both probe rows become 0. At or beyond `DISPLY_HEIGHT` they become
			// 60. The second test runs last, so it wins when both hold.
			if (player[1] >= MapInfo[3] - (char_size[1])) {
				py = 0;
				pz = 0;
			}
			if (player[1] >= DISPLY_HEIGHT) {
				py = 60;
				pz = 60;
			}
			// Any code 100–299 blocks. `(player[0]+16)/32` rounds to the nearest column, and x is
			// set so the left body edge sits on that boundary. For example, x=50 and
			// `char_size[2]`=8 give column 2 and x=56.
			if ((map1[in_x + py * MapInfo[0]] >= 100 && map1[in_x + py * MapInfo[0]] <= 299 ) ||
				(map1[in_x + pz * MapInfo[0]] >= 100 && map1[in_x + pz * MapInfo[0]] <= 299 )) {
					px = (player[0]+16) / 32;
					player[0] = (px * 32) - (char_size[2]);
					player[29] = 0;
			}
			// Item records are `item_data[2]` ints long. Field 0 is 1 when active, fields 1 and 2
			// hold the position, and field 3 holds a type code, with code/100 as the type and
			// code%100 as the subtype. Overlap uses a box of `item_data[0]`, narrowed by 5 px at
			// the top and bottom.
			for (int h = 0; h < item_data[1] ;h++	) {
				if (item[h * item_data[2]] == 1) {
					y = item[h * item_data[2] + 3] / 100;
					x = item[h * item_data[2] + 3] % 100;
					if (item[1 + h * item_data[2]] < player[0] + player[29] + char_size[3] && 
						player[0] + player[29] + char_size[2] < item[1 + h * item_data[2]] + item_data[0] && 
						item[2 + h * item_data[2]] < player[1] + char_size[1] -5 &&
						player[1]+ 5 < item[2 + h * item_data[2]] + item_data[0]) {
							// Type 3 with subtypes 1–4 puts the player flush against the item's
							// right side. Type 8 snaps to a column the same way a wall does.
							if (y == 3 && 1 <= x && 4 >= x) {
								player[0] = item[h * item_data[2] + 1] + item_data[0] - (char_size[2]);
								player[29] = 0;
							}
							if (y == 8) {
								px = (player[0] + 16) / 32;
								player[0] = (px * 32) - (char_size[2]);
								player[29] = 0;
							}
					}
				}
			}
		}
		/// <summary>
		/// Mirrors `idou_l` for the right edge. Here the item box is a fixed 32 px, and a wall snap
		/// sets x to column*32+9. For example, x=70 gives column 2 and x=73.
		/// </summary>
		protected static void idou_r() {
			int in_x;
			int py,pz;
			int x,y;
			
			in_x = (player[0] + char_size[3] + player[29]) / 32;
			py = MapInfo[1] - (player[1] + 32 + (char_size[1]/2) ) / 32;
			pz = MapInfo[1] - (player[1] + 32 + 5 ) / 32;
			if (player[1] >= MapInfo[3] - (char_size[1])) {
				py = 0;
				pz = 0;
			}
			if (player[1] >= DISPLY_HEIGHT) {
				py = 60;
				pz = 60;
			}
			
			if ((map1[in_x + py * MapInfo[0]] >= 100 && map1[in_x + py * MapInfo[0]] <= 299 ) ||
				(map1[in_x + pz * MapInfo[0]] >= 100 && map1[in_x + pz * MapInfo[0]] <= 299 )) {
					in_x = (player[0]+16) / 32;
					player[0] = (in_x * 32) + 9;
					player[29] = 0;
			}
			for (int h = 0; h < item_data[1] ;h++	) {
				if (item[h * item_data[2]] == 1) {
					y = item[h * item_data[2] + 3] / 100;
					x = item[h * item_data[2] + 3] % 100;
					if (item[1 + h * item_data[2]] < player[0] + player[29] + char_size[3] && 
						player[0] + player[29] + char_size[2] < item[1 + h * item_data[2]] + 32 && 
						item[2 + h * item_data[2]] < player[1] + char_size[1] -5 &&
						player[1]+ 5 < item[2 + h * item_data[2]] + 32) {
							if (y == 3 && 1 <= x && 4 >= x) {
								player[0] = item[h * item_data[2] + 1] - (char_size[3]);
								player[29] = 0;
							}
							if (y == 8) {
								in_x = (player[0] + 16) / 32;
								player[0] = (in_x * 32) + 9;
								player[29] = 0;
							}
					}
				}
			}
		}
		
		
		protected static void cleaer_ankr(int ankr_flag) {
		}
		
		/// <summary>
		/// `sn` selects the frame's work. Key handlers run before drawing. Scenes 2, 4 and 6 return
		/// early once `g_scene_chage` is set, so nothing more draws that frame.
		/// </summary>
		protected static void act_drow() {
			switch (sn) {
				case 0:
					bg_disp();
					bakdisp1();
					bakdisp2();
					item_disp();
					item_line();
					enm_disp();
					playerdisp();
					snack_counter_disp();
					mapdisp();	stage_start();
					break;
				case 1:
					// Scene 1 takes a stopwatch timestamp into `time[3]`..`time[21]` before and
					// after each call. The ticks are cast to int, so the differences give per-call
					// cost.
					time[3] = (int)stopwatch.ElapsedTicks;
					act_keys();
					time[4] = (int)stopwatch.ElapsedTicks;
					bg_disp();
					time[5] = (int)stopwatch.ElapsedTicks;
					bakdisp1();
					time[6] = (int)stopwatch.ElapsedTicks;
					bakdisp2();
					time[7] = (int)stopwatch.ElapsedTicks;
					item_disp();
					time[8] = (int)stopwatch.ElapsedTicks;
					item_line();
					time[9] = (int)stopwatch.ElapsedTicks;
					kane_disp();
					time[10] = (int)stopwatch.ElapsedTicks;
					enm_disp();
					time[11] = (int)stopwatch.ElapsedTicks;
					e_shot_disp();
					time[12] = (int)stopwatch.ElapsedTicks;
					playerdisp();
					time[13] = (int)stopwatch.ElapsedTicks;
					p_jump_f_disp();
					time[14] = (int)stopwatch.ElapsedTicks;
					p_shot_disp();
					time[15] = (int)stopwatch.ElapsedTicks;
					p_mgc_disp();
					time[16] = (int)stopwatch.ElapsedTicks;
					p_shot_f2_disp();
					time[17] = (int)stopwatch.ElapsedTicks;
					p_shot_f_disp();
					time[18] = (int)stopwatch.ElapsedTicks;
					snack_counter_disp();
					time[19] = (int)stopwatch.ElapsedTicks;
					mapdisp();
					time[20] = (int)stopwatch.ElapsedTicks;
					stage_endj();
					time[21] = (int)stopwatch.ElapsedTicks;
					break;
				
				case 2:
					bg_disp();
					bakdisp1();
					bakdisp2();
					item_disp();
					item_line();
					p_jump_f_disp();
					p_shot_disp();
					p_shot_f2_disp();
					p_shot_f_disp();
					snack_counter_disp();
					mapdisp();	stage_claer();
					// `playerdisp` runs after `stage_claer` here, so the player is drawn over the
					// map, and only while no scene change is pending.
					if (g_scene_chage) return;
					playerdisp();
					break;
				case 3:
					bg_disp();
					bakdisp1();
					bakdisp2();
					item_disp();
					item_line();
					enm_disp();
					e_shot_disp();
					// Scene 3 still runs `jmp` each frame, so the player keeps falling or landing.
					// There is no key input in this scene.
					jmp();
					playerdisp();
					p_shot_disp();
					p_mgc_disp();
					p_shot_f2_disp();
					snack_counter_disp();
					mapdisp();	stage_end();
					break;
				case 4:
					window_keys();
					if (g_scene_chage) return;
					bg_disp();
					bakdisp1();
					bakdisp2();
					item_disp();
					item_line();
					kane_disp();
					enm_disp();
					e_shot_disp();
					playerdisp();
					p_jump_f_disp();
					p_shot_disp();
					p_mgc_disp();
					p_shot_f2_disp();
					p_shot_f_disp();
					snack_counter_disp();
					mapdisp();	window_disp();
					break;
				case 5:
					act_keys();
					bg_disp();	bak_rot();
					snack_counter_disp();
					mapdisp();
					break;
				case 6:
					mapviwe_keys();
					if (g_scene_chage) return;
					bg_disp();
					bakdisp1();
					bakdisp2();
					item_disp();
					item_line();
					kane_disp();
					enm_disp();
					e_shot_disp();
					playerdisp();
					p_jump_f_disp();
					p_shot_disp();
					p_mgc_disp();
					p_shot_f2_disp();
					p_shot_f_disp();
					snack_counter_disp();
					mapdisp();	stage_endj();
					break;
				default:
					// Any other scene value moves the player to `next_px` and `next_py` and asks
					// for scene 2 once, then clears `scene_exit`.
					player[0] = (next_px);
					player[1] = (next_py);
					if (!g_scene_chage) Set_Scene(2);
					scene_exit = 0;
					break;
			}
			
		}
		
		/// <summary>
		/// Writes three files in a fixed order. `gameflag` goes to config.sav. The first 512
		/// `save_data` entries go to work.sav, after the player fields are copied in. The first 500
		/// `item_wk` entries go to item_wk.sav. The shared `gameflag2` buffer is reset before each
		/// fill.
		/// </summary>
		protected static void save_file_w() {
			int i;
			//ゲームフラグを保存
			SaveDataSet("config.sav" , gameflag);
			ResetGameflag2();
			//セーブデータ変数
			save_data[5] = player[8];
			save_data[2] = stage;
			save_data[0] = player[0];
			save_data[1] = player[1];
			save_data[4] = player[3];
			for (i = 0 ; i<512 ; i++) gameflag2[i] = save_data[i];
			SaveDataSet("work.sav" , gameflag2);
			
			ResetGameflag2();
			for (i = 0 ; i<500 ; i++) gameflag2[i] = item_wk[i];
			SaveDataSet("item_wk.sav" , gameflag2);
			
			
		}
		
		protected static void playerdisp() {
			
			// `player[10]` counts ticks up to `player[12]`, then `player[11]` moves on one frame
			// out of `char_size[4]`. On wrap, one-shot states 11 and 31 return to state 0, or to
			// 21 if not grounded. States 32 and 33 hold their last frame.
			player[10]++;
			if (player[10] >= player[12]) {
				player[10] = 0;
				player[11]++;
				if (player[11] >= char_size[4]) {
					player[11] = 0;
					if (player[2] == 11) {
						player[2] = 0;
						if (player[14] != 10) player[2] = 21;
					}
					if (player[2] == 31) {
						player[2] = 0;
						if (player[14] != 10) player[2] = 21;
					}
					if (player[2] == 32) {
						player[2] = 32;
						player[11] = char_size[4] - 1;
					}
					if (player[2] == 33) {
						player[2] = 33;
						player[11] = char_size[4] - 1;
					}
				}
			}
			fram_set();
			
			if (player[3] == 1) {
				if (kamera < 0 ) kamera = 0;
				kamera++;
				if (kamera > 20) kamera = 20;
				dp_x2 = dp_x2 + ( kamera / 6);
				if (dp_x2 > 200 ) dp_x2 = 200;
			}
			else {
				if (kamera > 0 ) kamera = 0;
				kamera--;
				if (kamera < -20) kamera = -20;
				dp_x2 = dp_x2 + ( kamera / 6);
				if (dp_x2 < 80) dp_x2 = 80;
			}
			dp_x2 = 320;
			if (player[0] < dp_x2) dp_x= player[0];
			else if (player[0] >= MapInfo[2] - (DISPLY_WIDTH - dp_x2))  dp_x= player[0] - (MapInfo[2] - DISPLY_WIDTH);
			else  dp_x= dp_x2;
			dp_x= player[0];
			
			if (player[1] < 240) dp_y=player[1];
			else if (player[1] >= MapInfo[3] - 240) dp_y= (player[1] - (MapInfo[3] - DISPLY_HEIGHT));
			else dp_y=240;
			dp_y=player[1];
			// While idle in state 0, `player[27]` counts frames. At 360 it switches to row 9 and
			// restarts the animation. It resets after one full cycle, for example at 360+4*6=384
			// when `player[12]`=4 and `char_size[4]`=6.
			if (player[2] == 0) {
				player[27]++;
				player[4] = 0;
				player[5]=0;
				if (player[27] >= 360) {
					player[4] = 0;
					player[5]=9;
					if (player[27] == 360 ) {
						player[10] = 0;
						player[11] = 0;
					}
					if (player[27] >= 360 + (player[12] * char_size[4]) ) player[27] = 0;
				}
			}
			else {
				player[27] = 0;
			}
			

			// `player[18]` only counts down while in state 0. Any other state zeroes it.
			if (player[18] > 0) player[18]--;
			if (player[2] != 0) player[18] = 0;
			
			if (player[2] == 1) {
				player[4] = 0;
				player[5]=1;		
			}
			if (player[2] == 2) {
				player[4] = 0;
				player[5]=3;
			}
			if (player[2] == 11) {
				player[4] = 0;
				player[5]=3;
			}
			if (player[2] == 21) {
				player[4] = 0;
				player[5]=2;
				if (player[14] < 0) player[5]=7;
			}
			if (player[2] == 31) {
				player[4] = 0;
				player[5]=5;
			}
			if (player[2] == 32) {
				player[4] = 0;
				player[5]=5;
			}
			if (player[2] == 33) {
				player[4] = 0;
				player[5]=8;
			}
			// The source x is frame*width plus block `player[4]` times width*frames. The source y
			// gives each row `player[5]` two heights, and `player[3]` picks one of them. Odd
			// `player[17]` values skip the draw, so the sprite blinks while that counter changes.
			if (gameflag[128] == 0) { 
				if (player[17] % 2 == 0) BltRect(1,dp_x, DISPLY_HEIGHT - dp_y -(char_size[1]),
				player[11] * char_size[0] + player[4] * (char_size[0] * char_size[4]),
				player[5] * (char_size[1] * 2) + player[3] * char_size[1],
				char_size[0],char_size[1]);
				int PinEffY,PinHeight,PinAppearDist = 16;
				// `player[30]` counts down from 180. The drawn height grows over the first 16
				// frames, stays at 16, and shrinks over the last 16. For example, 170 is above
				// 164, so the height is 16-(170-164)=10.
				if (player[30] > 0) {
					PinEffY = 0;
					PinHeight = PinAppearDist;
					player[30]--;
					if ( player[30] > 180 - PinHeight ) {
						PinEffY = PinHeight - ( player[30] - (180 - PinHeight) );
					}
					if ( player[30] <= 180 - PinHeight ) {
						PinEffY = PinHeight;
					}
					if ( player[30] < PinHeight ) {
						PinEffY = player[30];
					}
					
					BltRect(18,
					dp_x - 60,
					DISPLY_HEIGHT - dp_y + 4,
					0,320,
					200,PinEffY);
				}
				// Uses the same ramp with a 32 px height. `player[24]` is decremented twice per
				// call, so its ramps take half as many frames.
				if (player[24] > 0) {
					PinEffY = 0;
					PinHeight = 32;
					player[24]--;
					if ( player[24] > 180 - PinHeight ) {
						PinEffY = PinHeight - ( player[24] - (180 - PinHeight) );
					}
					if ( player[24] <= 180 - PinHeight ) {
						PinEffY = PinHeight;
					}
					if ( player[24] < PinHeight ) {
						PinEffY = player[24];
					}
					
					player[24]--;
					BltRect(18,
					dp_x - 60,
					DISPLY_HEIGHT - dp_y + 4 + 20,
					0,368,
					200,PinEffY);
				}
			}
		}
		
		protected static void bg_disp() {
			
			// With `gameflag[67]` set, three layer offsets advance by 1, 2 and 4 px per frame and
			// wrap at `DISPLY_WIDTH`.
			if (gameflag[67] == 1 ) {
				rayer[0]++;
				if (rayer[0] > DISPLY_WIDTH) rayer[0] = rayer[0] - DISPLY_WIDTH;
				rayer[1] = rayer[1] + 2;
				if (rayer[1] > DISPLY_WIDTH) rayer[1] = rayer[1] - DISPLY_WIDTH;
				rayer[2] = rayer[2] + 4;
				if (rayer[2] > DISPLY_WIDTH) rayer[2] = rayer[2] - DISPLY_WIDTH;
			}
			// `bak_cnt` cycles 0..39. `bakdisp1` divides it by 10 to pick one of four tile
			// animation rows.
			bak_cnt++;
			if (bak_cnt >= 40)bak_cnt = 0;
			//背景表示
			if (player[0] < dp_x2) d_x = 0;
			else if (player[0] >= MapInfo[2] - (DISPLY_WIDTH - dp_x2))  d_x = MapInfo[2] - DISPLY_WIDTH;
			else  d_x = player[0] - dp_x2;
			d_x = 0;
			
			if (player[1] < 240) d_y = MapInfo[3] - DISPLY_HEIGHT;
			else if (player[1] >= MapInfo[3] - 240) d_y = 0;
			else d_y = (MapInfo[3] - DISPLY_HEIGHT) + 240 - player[1];
			d_y = (MapInfo[3] - DISPLY_HEIGHT);
			
			// The image index is 111 plus save_data[3]/10 rounded up. For example, 11 gives 113
			// and 10 gives 112.
			Blt(111 + ((save_data[3] + 9) / 10) ,0,0);
		}
		
		/// <summary>
		/// Draws tile map rows 60 to 74 across 20 columns from tile sheet 10. A code's hundreds
		/// select the source row and its remainder selects the column. Tiles outside the view with
		/// a 32 px margin are skipped unless `bak_alldrow` is 1.
		/// </summary>
		protected static void bakdisp1() {
			int px,py,xs,ys,anm;
			int gimmick = (save_data[3] + 9) / 10;
			px = 0;
			py = 0;
			xs = 0;
			ys = 0;
			anm = bak_cnt / 10;
			//back ground
			for (px = 0;px < 20; px++) {
				for (py = 60; py < 60 + 15; py++) {
					if (map1[px + py * MapInfo[0]] != 0) {
						if ((d_x - 32 <= px*32 && d_y - 32 <= py*32 &&
						   d_x + DISPLY_WIDTH + 32 >= px*32 && d_y + DISPLY_HEIGHT + 32>= py*32 ) || (bak_alldrow == 1)) {
							ys = map1[px + py * MapInfo[0]] / 100;
							xs = map1[px + py * MapInfo[0]] % 100;
							// Solid codes 100–219 shift two columns per gimmick variant. Codes
							// with row 9 or more step down `anm` rows. For example, code 905 at
							// `anm` 2 reads source (160, 352).
							if (map1[px + py * MapInfo[0]] >= 100 && map1[px + py * MapInfo[0]] <= 219) {
								BltRect(10, px * 32 - d_x, py * 32 - d_y, (xs + (gimmick - 1)*2 ) * 32, ys * 32, 32, 32);
							}
							else {
								if (ys >= 9) {
									BltRect(10, px * 32 - d_x, py * 32 - d_y,  xs * 32,  (ys + anm) * 32, 32, 32);
								}
								else {
									BltRect(10, px * 32 - d_x, py * 32 - d_y,  xs * 32, ys * 32, 32, 32);
								}
							}							
							}
					}	
				}
			}
		}
		
		protected static void bakdisp2() {
			
		}
		
		
		
		protected static void bak_rot() {
			
		}
		
		
		
		protected static void wait_scl(int type, int d_num) {
		}
		
		protected static void wait_scl2(int d_num,int init_x,int init_y) {
		}
		
		protected static void wait_scl3() {
		}
		
		
		/// <summary>
		/// For each active item of types 2–6 with a linked item index in field 7, field 6 is set to
		/// 12. The offset in fields 4 and 5 is rotated by `rot` about the origin. Fields 8 and 9
		/// get a tenth of the distance to the linked item's position plus the new offset. Type 1
		/// with subtypes 1–4 only spawns an effect.
		/// </summary>
		protected static void rotmap(int rot) {
			int i;
			int x1, x2, y1;
			int work_x, work_y;
			work_x = 0;work_y = 0;
			for ( i = 0 ; i < item_data[1] ; i++) { 
				if (item[i * item_data[2]] == 1) {
					x1 = item[i * item_data[2] + 3];
					y1 = x1 / 100;
					x1 = x1 % 100;
					
					switch (y1) {
						case 1:
							if (1 > x1 || 4 < x1) continue;
							p_shot_f_set(item[1 + i * item_data[2]] - 16, item[2 + i * item_data[2]] - 16, 0);
							continue;
						case 3:
						case 4:
						case 5:
						case 6:
						case 2:
							if ((item[7 + i * item_data[2]] >= 0)) {
								x2 = item[7 + i * item_data[2]];
								rotchange2(item[i * item_data[2] + 4], item[ i * item_data[2] + 5],
								rot,work_x, work_y, 0, 0);
								work_x = xrotwork;
								work_y = yrotwork;
								item[i * item_data[2] + 4] = work_x;
								item[i * item_data[2] + 5] = work_y;

								item[6 + i * item_data[2]] = 12;
								item[8 + i * item_data[2]] = (item[x2 * item_data[2] + 1] + item[4 + i * item_data[2]] 
								 - item[i * item_data[2] + 1]) / 10;

								item[9 + i * item_data[2]] = (item[x2 * item_data[2] + 2] + item[5 + i * item_data[2]] 
								 - item[i * item_data[2] + 2]) / 10;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Results come back through `xrotwork` and `yrotwork`. The products are handled as 16.16
		/// fixed point: adding 32768, half of 65536, before the shift by 16 rounds to the nearest
		/// pixel.
		/// </summary>
		protected static void rotchange2(int x1, int y1, int deg, int x2, int y2, int cx, int cy) {
			x1 = x1 - cx;
			y1 = y1 - cy;
			int px = (x1) * funcCos(deg) - (y1) * funcSin(deg);
			int py = (x1) * funcSin(deg) + (y1) * funcCos(deg);
			px = px + 32768;
			py = py + 32768;
			xrotwork = cx + (px >>16);
			yrotwork = cy + (py >>16);
		}
		
		/// <summary>
		/// Items of types 2–6 with subtypes 5–8 whose subtype minus 4 equals `color` get a
		/// rotation. It adds rot/90 hundreds to the code and wraps it into 200–599. For example,
		/// 505 with 180 becomes 705 and then 305, and 205 with -90 becomes 105 and then 505.
		/// </summary>
		protected static void rot_item(int rot,int color) {
			int y,x;
			for (int i = 0 ; i < item_data[1] ; i++) { 
				if (item[i * item_data[2]] == 1) {
					y = item[i * item_data[2] + 3] / 100;
					x = item[i * item_data[2] + 3] % 100;
					switch (y) {
						case 3:
						case 4:
						case 5:
						case 6:
						case 2:
							if (x >= 5 && x <= 8 && (x - 4 == color)) {
								p_shot_f_set(item[1 + i * item_data[2]] - 16, item[2 + i * item_data[2]] - 16, 0);
								
								item[i * item_data[2] + 3] = item[i * item_data[2] + 3] + ((rot / 90) * 100);
								if (item[i * item_data[2] + 3] >= 600) item[i * item_data[2] + 3] = item[i * item_data[2] + 3] - 400;
								if (item[i * item_data[2] + 3] < 200) item[i * item_data[2] + 3] = item[i * item_data[2] + 3] + 400;
							}
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Counts active enemies whose field 3 is not 4. A change to exactly 1 starts the 180-frame
		/// `player[30]` effect drawn by `playerdisp`. A change to 0 stops it.
		/// </summary>
		protected static void snack_counter_disp() {
			int i = snack_count;
			snack_count = 0;
			for (int x = 0; x < enm_data[1]; x++) {
				if (enemy[x * enm_data[2]] == 1) 
				if (enemy[3 + x * enm_data[2]] != 4)
					snack_count++;
			}
			if (i != snack_count)
			if (snack_count == 1) {
				player[30] = 180;
			}
			if (i != snack_count)
			if (snack_count == 0) {
				player[30] = 0;
			}
			BltRect(18,
			210,
			4,
			0,144,
			200,16);
			
			BltNumericImage2(snack_count,
			2,
			310,
			4,18,
			0,0,
			20,16);
			
		}
		
		/// <summary>
		/// Drawn only when `gameflag[132]` is set. Each tile maps to one pixel. Y is flipped
		/// against `MapInfo[1]`, so a player at y=0 lands on the minimap's bottom row,
		/// `DispY`+`MapInfo[1]`-1.
		/// </summary>
		protected static void minimap_disp() {
			int DispX = 2;
			int DispY = 12;
			int Expand = 1;
			int h = Expand;
			int h2 = MapInfo[1];
			int v = h * h2;
			int y;
			
			if (gameflag[132] == 0) return;
			
			Blt(70,DispX,DispY);
			
			BltRect(127,
			DispX + player[0] / 32 * Expand,
			DispY + v - (player[1] / 32 +1) * h,
			127,191,
			h,h);
			
			for (y = 0; y < enm_data[1]; y++) {
				if (enemy[y * enm_data[2]] == 1) {
					BltRect(127,
					DispX + enemy[1 + y * enm_data[2]] / 32 * Expand,
					DispY + v - (enemy[2 + y * enm_data[2]]/ 32 +1) * h,
					127,127,h,h);
				}
			}
		}
	}
}
