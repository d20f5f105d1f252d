/*
 * Runs the per-frame logic for particles and items. p_shot_f2_set puts short-lived particles into
 * free slots of the shared pshotf2 array, and p_shot_f2_disp draws, moves and retires them on each
 * call. item_set writes an item record into the shared item array, item_sonzai searches the
 * item_wk table, and item_disp walks every live item once per call: it draws items near the view,
 * then checks contact with the player and with pshot shots. Item behaviour is keyed on type, where
 * type / 100 is the row and type % 100 the column. Items affect each other through record fields;
 * for example, a row-7 item sets a one-call pulse in field 4 that row-8 and row-9 items read.
 * World y grows upward and is flipped against MapInfo[3] for drawing.
 */
namespace GREEN_ISLAND
{
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Environment;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.Core.Imaging;
	using Sce.PlayStation.Core.Input;
	using Sce.PlayStation.Core.Audio;

	public partial class AppMain
	{
		/// <summary>
		/// Spawns particles at pixel (x, y) into the first free slot of 80 ten-int slots in
		/// pshotf2; a particle is dropped when no slot is free. For muki 2, 3 or 4 it spawns one
		/// particle at a random angle and speed 1 to 5. For any other muki it spawns a ring of 20
		/// evenly spaced particles at speed 2.
		/// </summary>
		protected static void p_shot_f2_set(int x, int y, int muki)
		{
			int ii;
			int ij;
			int ik;
			int il;

			int ja = 0;
			int jb = 0;

			if (muki == 2 || muki == 3 || muki == 4)
			{
				jb = 1;
				ja = 0;
			}
			else
			{
				jb = 20;
				// ja turns the whole ring by a random 0 to 359 degrees; the single-particle case
				// draws its own random angle per particle instead.
				ja = rand.Next() % 360;
			}

			for (ij = 0; ij < jb; ij++)
			{
				if (muki == 2 || muki == 3 || muki == 4)
				{
					il = rand.Next() % 360;
					ii = rand.Next() % 5 + 1;
				}
				else
				{
					// With jb = 20, particle ij sits at 360 * ij / 20 degrees, so ij = 5 gives 90
					// degrees plus ja.
					il = (360 * ij) / jb;
					ii = 2;
				}
				for (ik = 0; ik < 80; ik++)
				{
					// Field 2 is the slot's live flag; p_shot_f2_disp clears it when the animation
					// ends, which frees the slot for reuse.
					if (pshotf2[ik * 10 + 0 + 2] == 0)
					{
						// The offset ja turns the whole ring. Speed ii multiplies the funcSin and
						// funcCos results directly, so their scale sets the speed per frame in
						// fixed point.
						pshotf2[ik * 10 + 0] = funcSin(il + ja) * ii;
						pshotf2[ik * 10 + 1] = funcCos(il + ja) * ii;
						pshotf2[ik * 10 + 2] = 1;
						pshotf2[ik * 10 + 3] = 1;
						pshotf2[ik * 10 + 4] = 0;
						// Position is kept in 16.16 fixed point so the small per-frame velocity
						// can build up; p_shot_f2_disp shifts right by 16 before drawing.
						pshotf2[ik * 10 + 5] = (x) << 16;
						pshotf2[ik * 10 + 6] = (y) << 16;
						pshotf2[ik * 10 + 7] = 0;
						// Field 7 counts calls toward the delay in field 8, after which the
						// animation frame in field 4 advances; field 9 keeps muki, which picks the
						// sprite row and timing when drawing.
						pshotf2[ik * 10 + 8] = 10;
						pshotf2[ik * 10 + 9] = muki;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Each live particle is drawn before it moves, so on its first call it appears at its
		/// spawn point. Screen y is MapInfo[3] minus world y minus the 32-pixel sprite height minus
		/// the scroll d_y.
		/// </summary>
		protected static void p_shot_f2_disp()
		{
			int ij;

			for (ij = 0; ij < 80; ij++)
			{
				if (pshotf2[ij * 10 + 0 + 2] == 1)
				{
					if (pshotf2[ij * 10 + 9] == 2 || pshotf2[ij * 10 + 9] == 3 || pshotf2[ij * 10 + 9] == 4)
					{
						// For muki 2 to 4 the source row is 128 + (muki - 2) * 32, so muki 3 reads
						// row 160; the source column is the animation frame times 32.
						BltRect(5, (pshotf2[ij * 10 + 5] >> 16) - d_x, -(pshotf2[ij * 10 + 6] >> 16) + MapInfo[3] - 32 - d_y, pshotf2[ij * 10 + 4] * 32, 128 + (pshotf2[ij * 10 + 9] - 2) * 32, 32, 32);
						pshotf2[ij * 10 + 5] = pshotf2[ij * 10 + 0] + pshotf2[ij * 10 + 5];
						pshotf2[ij * 10 + 6] = pshotf2[ij * 10 + 1] + pshotf2[ij * 10 + 6];
						pshotf2[ij * 10 + 3] = 1;
						pshotf2[ij * 10 + 7]++;
						// These particles show 2 frames of field 8 calls each (10 at spawn), so
						// they live 20 calls before their slot is freed.
						if (pshotf2[ij * 10 + 7] >= pshotf2[ij * 10 + 8])
						{
							pshotf2[ij * 10 + 7] = 0;
							pshotf2[ij * 10 + 4] = pshotf2[ij * 10 + 4] + 1;
							if (pshotf2[ij * 10 + 4] >= 2)
							{
								pshotf2[ij * 10 + 2] = 0;
							}
						}
					}
					else
					{
						BltRect(5, (pshotf2[ij * 10 + 5] >> 16) - d_x, -(pshotf2[ij * 10 + 6] >> 16) + MapInfo[3] - 32 - d_y, pshotf2[ij * 10 + 4] * 32, 32, 32, 32);
						pshotf2[ij * 10 + 5] = pshotf2[ij * 10 + 0] + pshotf2[ij * 10 + 5];
						pshotf2[ij * 10 + 6] = pshotf2[ij * 10 + 1] + pshotf2[ij * 10 + 6];
						pshotf2[ij * 10 + 3] = 1;
						pshotf2[ij * 10 + 7]++;
						// Other particles use a fixed 4-call delay and 8 frames, so they live 32
						// calls; field 8 is not read on this path.
						if (pshotf2[ij * 10 + 7] >= 4)
						{
							pshotf2[ij * 10 + 7] = 0;
							pshotf2[ij * 10 + 4] = pshotf2[ij * 10 + 4] + 1;
							if (pshotf2[ij * 10 + 4] >= 8)
							{
								pshotf2[ij * 10 + 2] = 0;
							}
						}
					}
				}
			}
		}
	
		
		/// <summary>
		/// Writes a new live record of the given type at world (x, y) into item, which has
		/// item_data[1] slots of item_data[2] ints each. Row-5 types take the lowest free slot.
		/// Other types take the highest free slot, scanning down to slot 1, so this branch never
		/// fills slot 0. If no slot is free, nothing is placed.
		/// </summary>
		protected static void item_set(int type, int x, int y, int iti, int g_num)
		{
			int ii = 0;
			int ij = 0;
			
			// type / 100 is the item's row (ix in item_disp), and type % 100
			// is its column (ik). Row-5 items are packed from slot 0 upward.
			ij = type / 100;
			if (ij == 5)
			{
				ii = 0;
				for (; ii < item_data[1]; ii++)
				{
					if (item[ii * item_data[2] + 0] == 0)
					{
						// Field layout used by item_disp: 0 live, 1-2 position, 3 type, 4-5 offset
						// from a linked row-1 item, 6 remaining move steps, 7 link index (-1 means
						// not yet searched), 8-9 per-step move, 10 linked enemy index (-1 means
						// not yet searched).
						item[ii * item_data[2] + 0] = 1;
						item[ii * item_data[2] + 1] = x;
						item[ii * item_data[2] + 2] = y;
						item[ii * item_data[2] + 3] = type;
						item[ii * item_data[2] + 4] = 0;
						item[ii * item_data[2] + 5] = 0;
						item[ii * item_data[2] + 6] = 0;
						item[ii * item_data[2] + 7] = -1;
						item[ii * item_data[2] + 8] = 0;
						item[ii * item_data[2] + 9] = 0;
						item[ii * item_data[2] + 10] = -1;
						break;
					}
				}
			}
			else
			{
				ii = item_data[1] - 1;
				for (; ii > 0; ii--)
				{
					if (item[ii * item_data[2] + 0] == 0)
					{
						item[ii * item_data[2] + 0] = 1;
						item[ii * item_data[2] + 1] = x;
						item[ii * item_data[2] + 2] = y;
						item[ii * item_data[2] + 3] = type;
						item[ii * item_data[2] + 4] = 0;
						item[ii * item_data[2] + 5] = 0;
						item[ii * item_data[2] + 6] = 0;
						item[ii * item_data[2] + 7] = -1;
						item[ii * item_data[2] + 8] = 0;
						item[ii * item_data[2] + 9] = 0;
						item[ii * item_data[2] + 10] = -1;
						// Field 11 starts at 0; item_disp uses it as an animation counter for some
						// rows and as a contact latch for others.
						item[ii * item_data[2] + 11] = 0;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Returns 0 if item_wk holds a live record (5 ints per record) matching map1, map2 and the
		/// current stage, and 1 otherwise. Only the first 100 records are searched, and
		/// g_num is not part of the match.
		/// </summary>
		protected static int item_sonzai(int map1, int map2)
		{
			int ii;
			int ij = 1;

			for (ii = 0; ii < 100; ii++)
			{
				if (item_wk[ii * 5 + 0] == 1 && item_wk[1 + ii * 5] == map1 && item_wk[2 + ii * 5] == map2 && item_wk[3 + ii * 5] == stage)
				{
					ij = 0;
					break;
				}
			}
			return ij;
		}
		
		/// <summary>
		/// For each live item this draws it, runs the player contact tests, then runs its
		/// row-specific logic. iy records whether the player touched any item during this call.
		/// </summary>
		protected static void item_disp()
		{
			int ii, ij, ik, ix, iy, ja, jb;
			int jc = 0;
			int jd = 0;
			int je = 0;

			iy = 0;
			ja = 0;
			jb = 0;
			for (ii = 0; ii < item_data[1]; ii++)
			{
				if (item[ii * item_data[2] + 0] == 1)
				{
					ik = item[3 + ii * item_data[2]] % 100;
					ix = item[3 + ii * item_data[2]] / 100;

					// ja and jb are the item's world x and flipped y for culling. An item is drawn
					// when it lies within item_data[0] pixels of the DISPLY_WIDTH by DISPLY_HEIGHT
					// view at (d_x, d_y), or always when bak_alldrow is 1.
					ja = item[1 + ii * item_data[2]];
					jb = -item[2 + ii * item_data[2]] + MapInfo[3];
					//画面内に入っていれば
					if ((d_x - item_data[0] <= ja && d_y - item_data[0] <= jb && d_x + DISPLY_WIDTH + item_data[0] >= ja && d_y + DISPLY_HEIGHT + item_data[0] >= jb) || bak_alldrow == 1)
					{
						// Rows 2-5, columns 5-8 animate. The source column is 1 + (ix - 2) * 4 +
						// (ik - 5) and the source row is 11 + field 11 / 10; field 11 cycles 0-39
						// further down, giving rows 11-14. Example: ix 3, ik 6 and counter 25 give
						// column 6, row 13.
						if (ik >= 5 && ik <= 8 && ix >= 2 && ix <= 5)
						{
							BltRect(12, item[1 + ii * item_data[2]] - d_x, -item[2 + ii * item_data[2]] + MapInfo[3] - item_data[0] - d_y, item_data[0] * (1 + (ix - 2) * 4 + (ik - 5)), (11 + item[11 + ii * item_data[2]] / 10) * item_data[0], item_data[0], item_data[0]);
						}
						else if (ik >= 8 && ik <= 12 && ix >= 2 && ix <= 5)
						{
							// Column 8 is already caught by the branch above, so this branch
							// serves columns 9-12. Field 11 runs 0-199 for these items, so field
							// 11 / 50 picks rows 15-18.
							BltRect(12, item[1 + ii * item_data[2]] - d_x, -item[2 + ii * item_data[2]] + MapInfo[3] - item_data[0] - d_y, item_data[0] * (1 + (ix - 2) * 4 + (ik - 9)), (15 + item[11 + ii * item_data[2]] / 50) * item_data[0], item_data[0], item_data[0]);
						}
						else
						{
							// Every other item draws straight from its type: column ik, row ix, in
							// cells of item_data[0] pixels.
							BltRect(12, item[1 + ii * item_data[2]] - d_x, -item[2 + ii * item_data[2]] + MapInfo[3] - item_data[0] - d_y, item_data[0] * ik, ix * item_data[0], item_data[0], item_data[0]);
						}
					}

					// The player box spans player[0] + char_size[2] to player[0] + char_size[3]
					// across, and player[1] + 5 to player[1] + char_size[1] - 10 vertically; the
					// test runs only when sn is 1.
					if (item[1 + ii * item_data[2]] <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] && sn == 1)
					{
						iy = 1;
						// 風
						if (ix == 10 && ik == 7)
						{
							// The sign of player[33] picks the side the player meets. When
							// player[14] is 10 and field 4 is 10, the item moves by player[33] if
							// field 8 is not negative. That move does not happen when
							// map1_item_j_Isitem reports a code in 100-119 or 200-219 just past
							// the item's leading edge; in that case, and whenever those states do
							// not hold, the player is stopped flush with the item and player[29]
							// is zeroed.
							if (player[33] > 0)
							{
								if (player[14] == 10 && item[ii * item_data[2] + 4] == 10)
								{
									if ((map1_item_j_Isitem(item[1 + ii * item_data[2]] + item_data[0] + player[33], item[2 + ii * item_data[2]] + 16, ii) >= 100 && map1_item_j_Isitem(item[1 + ii * item_data[2]] + item_data[0] + player[33], item[2 + ii * item_data[2]] + 16, ii) <= 119) ||
										(map1_item_j_Isitem(item[1 + ii * item_data[2]] + item_data[0] + player[33], item[2 + ii * item_data[2]] + 16, ii) >= 200 && map1_item_j_Isitem(item[1 + ii * item_data[2]] + item_data[0] + player[33], item[2 + ii * item_data[2]] + 16, ii) <= 219))
									{
										player[0] = item[1 + ii * item_data[2]] - char_size[3];
										player[29] = 0;
									}
									else if (item[8 + ii * item_data[2]] >= 0)
									{
										item[ii * item_data[2] + 1] = item[ii * item_data[2] + 1] + player[33];
										player[29] = 0;
									}
								}
								else
								{
									player[0] = item[1 + ii * item_data[2]] - char_size[3];
									player[29] = 0;
								}
							}
							else if (player[33] < 0)
							{
								if (player[14] == 10 && item[ii * item_data[2] + 4] == 10)
								{
									if ((map1_item_j_Isitem(item[1 + ii * item_data[2]] + player[33], item[2 + ii * item_data[2]] + 16, ii) >= 100 && map1_item_j_Isitem(item[1 + ii * item_data[2]] + player[33], item[2 + ii * item_data[2]] + 16, ii) <= 119) ||
										(map1_item_j_Isitem(item[1 + ii * item_data[2]] + player[33], item[2 + ii * item_data[2]] + 16, ii) >= 200 && map1_item_j_Isitem(item[1 + ii * item_data[2]] + player[33], item[2 + ii * item_data[2]] + 16, ii) <= 219))
									{
										// This mirrors the positive case: the player is placed so
										// that char_size[2] meets the item's right edge.
										player[0] = item[1 + ii * item_data[2]] + item_data[0] - char_size[2];
										player[29] = 0;
									}
									else if (item[8 + ii * item_data[2]] >= 0)
									{
										item[ii * item_data[2] + 1] = item[ii * item_data[2] + 1] + player[33];
										player[29] = 0;
									}
								}
								else
								{
									player[0] = item[1 + ii * item_data[2]] + item_data[0] - char_size[2];
									player[29] = 0;
								}
							}
						}
					}

					//地面と当たり判定がある
					if (item[1 + ii * item_data[2]] + 5 <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] - 5 && item[2 + ii * item_data[2]] + 5 < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] - 5 && sn == 1)
					{
						// This test uses a box shrunk 5 pixels inward on each item side, so
						// setting one_event and the jump effects need deeper overlap than the
						// touch test above.
						if (one_event != item[3 + ii * item_data[2]])
						{
							one_event = item[3 + ii * item_data[2]];
						}
						//ＧＯＩＮ看板ジャンプスプリング
						if (ix == 10 && ik == 3)
						{
							// Row 10 column 3: player[2] becomes 21 unless it is already 31, and
							// jmp_st then runs with player[14] set to 7.
							soundPlaySe(7);
							if (player[2] != 31)
							{
								player[10] = 0;
								player[11] = 0;
								player[2] = 21;
							}
							player[14] = 7;
							player[13] = 0;
							player[25] = 1;
							jmp_st();
						}
						//ジャンプ台左右
						if ((ix == 10 && ik == 4) || (ix == 10 && ik == 6))
						{
							soundPlaySe(7);
							if (ix == 10 && ik == 4)
							{
								// Columns 4 and 6 set player[29] to +20 and -20 respectively,
								// again on every call while the overlap lasts.
								player[29] = 20;
							}
							else
							{
								player[29] = -20;
							}
						}
					}

					//ボイラー
					//item[11]  = 当たり判定を行う数値を操作するための変数
					if (ix == 10 && ik == 1)
					{
						// je becomes 1 if the player (with the box shrunk 10 pixels) or any active
						// pshot touches the item. Field 11 latches on first contact, so the
						// effect, the sound and rotmap(270) fire once per contact. The latch
						// re-arms only after a call with no contact. The three blocks below repeat
						// this pattern.
						je = 0;
						if (item[1 + ii * item_data[2]] + 10 <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] - 10 && item[2 + ii * item_data[2]] + 10 < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] - 10 && sn == 1)
						{
							je = 1;
							if (item[11 + ii * item_data[2]] == 0)
							{
								p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
								item[11 + ii * item_data[2]] = 1;
								soundPlaySe(6);
								rotmap(270);
							}
						}

						jd = 0;
						for (; jd < 50; jd++)
						{
							// A pshot slot holds 10 ints: 0 live, 1-2 position in 16.16 fixed
							// point, 5-6 velocity, 7 state. Adding 16 tests the point 16 pixels in
							// from the shot's corner.
							if (pshot[jd * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 1] >> 16) + 16 && (pshot[jd * 10 + 0 + 1] >> 16) + 16 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 2] >> 16) + 16 && (pshot[jd * 10 + 0 + 2] >> 16) + 16 < item[2 + ii * item_data[2]] + item_data[0])
							{
								je = 1;
								if (item[11 + ii * item_data[2]] == 0)
								{
									p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
									item[11 + ii * item_data[2]] = 1;
									soundPlaySe(6);
									rotmap(270);
								}
							}
						}
						if (je == 0)
						{
							item[11 + ii * item_data[2]] = 0;
						}
					}

					#region 　　回転ブロック (左)

					// The same latch is used here, but it rotates with rotmap(90).
					if (ix == 10 && ik == 2)
					{
						int jf = 0;
						if (item[1 + ii * item_data[2]] + 10 <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] - 10 && item[2 + ii * item_data[2]] + 10 < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] - 10 && sn == 1)
						{
							jf = 1;
							if (item[11 + ii * item_data[2]] == 0)
							{
								p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
								item[11 + ii * item_data[2]] = 1;
								soundPlaySe(6);
								rotmap(90);
							}
						}

						jd = 0;
						for (; jd < 50; jd++)
						{
							if (pshot[jd * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 1] >> 16) + 16 && (pshot[jd * 10 + 0 + 1] >> 16) + 16 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 2] >> 16) + 16 && (pshot[jd * 10 + 0 + 2] >> 16) + 16 < item[2 + ii * item_data[2]] + item_data[0])
							{
								jf = 1;
								if (item[11 + ii * item_data[2]] == 0)
								{
									p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
									item[11 + ii * item_data[2]] = 1;
									soundPlaySe(6);
									rotmap(90);
								}
							}
						}
						if (jf == 0)
						{
							item[11 + ii * item_data[2]] = 0;
						}
					}
					#endregion

					#region 　 回転ブロック(角)

					if (ix == 10 && ik >= 8 && ik <= 11)
					{
						int jg = 0;
						if (item[1 + ii * item_data[2]] + 10 <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] - 10 && item[2 + ii * item_data[2]] + 10 < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] - 10 && sn == 1)
						{
							jg = 1;
							if (item[11 + ii * item_data[2]] == 0)
							{
								p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
								item[11 + ii * item_data[2]] = 1;
								soundPlaySe(6);
								// Columns 8-11 pass ik - 7 to rot_item, which is 1 to 4.
								rot_item(270, ik - 7);
							}
						}

						jd = 0;
						for (; jd < 50; jd++)
						{
							if (pshot[jd * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 1] >> 16) + 16 && (pshot[jd * 10 + 0 + 1] >> 16) + 16 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 2] >> 16) + 16 && (pshot[jd * 10 + 0 + 2] >> 16) + 16 < item[2 + ii * item_data[2]] + item_data[0])
							{
								jg = 1;
								if (item[11 + ii * item_data[2]] == 0)
								{
									p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
									item[11 + ii * item_data[2]] = 1;
									soundPlaySe(6);
									rot_item(270, ik - 7);
								}
							}
						}
						if (jg == 0)
						{
							item[11 + ii * item_data[2]] = 0;
						}
					}
					#endregion


					#region 　  回転ブロック (角)2

					if (ix == 10 && ik >= 12 && ik <= 15)
					{
						int jh = 0;
						//プレイヤーとの判定
						if (item[1 + ii * item_data[2]] + 10 <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] - 10 && item[2 + ii * item_data[2]] + 10 < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] - 10 && sn == 1)
						{
							jh = 1;
							if (item[11 + ii * item_data[2]] == 0)
							{
								p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
								item[11 + ii * item_data[2]] = 1;
								soundPlaySe(6);
								// Columns 12-15 pass ik - 11, again 1 to 4, with an angle of 90.
								rot_item(90, ik - 11);
							}
						}

						//弾との判定
						jd = 0;
						for (; jd < 50; jd++)
						{
							if (pshot[jd * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 1] >> 16) + 16 && (pshot[jd * 10 + 0 + 1] >> 16) + 16 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jd * 10 + 0 + 2] >> 16) + 16 && (pshot[jd * 10 + 0 + 2] >> 16) + 16 < item[2 + ii * item_data[2]] + item_data[0])
							{
								jh = 1;
								if (item[11 + ii * item_data[2]] == 0)
								{
									p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
									item[11 + ii * item_data[2]] = 1;
									soundPlaySe(6);
									rot_item(90, ik - 11);
								}
							}
						}
						
						if (jh == 0)
						{
							item[11 + ii * item_data[2]] = 0;
						}
					}
					#endregion


					// Movement and switch logic runs when sn is 1 or 6, whereas the contact tests
					// above need sn to be 1.
					if (sn == 1 || sn == 6)
					{
						//プレイヤー動く床
						int jj;
						int jk;
						int jl;
						int jm = ix;
						switch (jm)
						{
							case 2:
							case 3:
							case 4:
							case 5:
							case 6:
								// Rows 2-6 move only after field 7 holds a linked item index.
								// Field 6 counts the remaining steps, each of (field 8, field 9)
								// per call.
								if (item[ii * item_data[2] + 7] >= 0)
								{
									// For rows 2 and 3, columns 1-4, the step is skipped while the
									// player overlaps the spot the item would move to, so the
									// player holds the item back.
									if (item[6 + ii * item_data[2]] > 0)
									{
										//タイルで動く床
										if (item[1 + ii * item_data[2]] + item[ii * item_data[2] + 8] <= player[0] + char_size[3]
											&& player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] + item[ii * item_data[2] + 8]
											&& item[2 + ii * item_data[2]] + item[ii * item_data[2] + 9] < player[1] + char_size[1]
											&& player[1] < item[2 + ii * item_data[2]] + item_data[0] + item[ii * item_data[2] + 9]
											&& ((ix == 3 && ik >= 1 && ik <= 4) || (ix == 2 && ik >= 1 && ik <= 4)))
										{
										}
										else
										{
											item[ii * item_data[2] + 1] = item[ii * item_data[2] + 1] + item[ii * item_data[2] + 8];
											item[ii * item_data[2] + 2] = item[ii * item_data[2] + 2] + item[ii * item_data[2] + 9];
											item[ii * item_data[2] + 6]--;
										}
										// Once a single step remains after the decrement, or after
										// a skipped step, the item snaps to the linked item's
										// position plus the offset in fields 4-5 and stops.
										// Example: linked item at (100, 50) with offset (32, 0)
										// puts this item at (132, 50).
										if (item[6 + ii * item_data[2]] == 1)
										{
											jj = item[7 + ii * item_data[2]];
											item[ii * item_data[2] + 1] = item[jj * item_data[2] + 1] + item[4 + ii * item_data[2]];
											item[ii * item_data[2] + 2] = item[jj * item_data[2] + 2] + item[5 + ii * item_data[2]];
											item[ii * item_data[2] + 6] = 0;
										}
										//敵
										if (item[ii * item_data[2] + 10] >= 0)
										{
											// The linked enemy's position is set to the item's
											// position on every call.
											jj = item[10 + ii * item_data[2]];
											enemy[1 + jj * enm_data[2]] = item[1 + ii * item_data[2]];
											enemy[2 + jj * enm_data[2]] = item[2 + ii * item_data[2]];
										}
									}
								}
								else
								{
									// On the first unlinked call, -1 becomes -2 and the first live
									// row-1 item with a matching column is linked. Columns 1-4,
									// 5-8 and 9-12 all map onto row-1 columns 1-4, so column 6
									// links to column 2. If nothing matches, field 7 stays -2 and
									// the item never moves.
									if (item[ii * item_data[2] + 7] == -1)
									{
										item[ii * item_data[2] + 7] = -2;
										jk = 0;
										for (; jk < item_data[1]; jk++)
										{
											if (item[jk * item_data[2]] != 0)
											{
												je = item[jk * item_data[2] + 3] % 100;
												jc = item[jk * item_data[2] + 3] / 100;
												switch (ix)
												{
													case 2:
													case 3:
													case 4:
													case 5:
													case 6:
														if ((jc == 1 && je == ik && ik >= 1 && ik <= 4 && ix >= 2 && ix <= 6) ||
														(jc == 1 && je == ik - 4 && ik >= 5 && ik <= 8 && ix >= 2 && ix <= 6) ||
														(jc == 1 && je == ik - 8 && ik >= 9 && ik <= 12 && ix >= 2 && ix <= 6))
														{
															item[ii * item_data[2] + 4] = item[ii * item_data[2] + 1] - item[jk * item_data[2] + 1];
															item[ii * item_data[2] + 5] = item[ii * item_data[2] + 2] - item[jk * item_data[2] + 2];
															item[ii * item_data[2] + 7] = jk;
														}
														break;
												}

												// The scan stops at the first match.
												if (item[ii * item_data[2] + 7] != -2)
												{
													break;
												}
											}
										}
									}
									// Row 4, columns 1-4 also link once to a live enemy sitting at
									// exactly the item's position. When several enemies match, the
									// last one found wins.
									if (ix == 4 && ik >= 1 && ik <= 4 && item[ii * item_data[2] + 10] == -1)
									{
										item[ii * item_data[2] + 10] = -2;
										jk = 0;
										for (; jk < enm_data[1]; jk++)
										{
											if (enemy[jk * enm_data[2]] == 1 && enemy[1 + jk * enm_data[2]] == item[ii * item_data[2] + 1] && enemy[2 + jk * enm_data[2]] == item[ii * item_data[2] + 2])
											{
												item[ii * item_data[2] + 10] = jk;
											}
										}
									}
								}
								// Field 11 cycles 0-39 for the draw animation. Shots in state 0 or
								// 2 that touch the item are aligned on one axis and sent at
								// funcSin and funcCos times 8: row 2 at 0 degrees, row 3 at 90,
								// row 4 at 180 and row 5 at 270.
								if (ik >= 5 && ik <= 8 && ix >= 2 && ix <= 5)
								{
									item[11 + ii * item_data[2]]++;
									if (item[11 + ii * item_data[2]] >= 40)
									{
										item[11 + ii * item_data[2]] = 0;
									}
									jk = 0;
									for (; jk < 50; jk++)
									{
										if (pshot[jk * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 1] >> 16) + 18 && (pshot[jk * 10 + 0 + 1] >> 16) + 14 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 2] >> 16) + 18 && (pshot[jk * 10 + 0 + 2] >> 16) + 14 < item[2 + ii * item_data[2]] + item_data[0])
										{
											if (pshot[jk * 10 + 0 + 7] == 0 || pshot[jk * 10 + 0 + 7] == 2)
											{
												int jn = ix;
												switch (jn)
												{
													case 2:
														pshot[jk * 10 + 0 + 1] = item[1 + ii * item_data[2]] << 16;
														pshot[jk * 10 + 0 + 5] = funcSin(0) * 4 * 2;
														pshot[jk * 10 + 0 + 6] = funcCos(0) * 4 * 2;
														break;
													case 3:
														pshot[jk * 10 + 2] = item[2 + ii * item_data[2]] << 16;
														pshot[jk * 10 + 0 + 5] = funcSin(90) * 4 * 2;
														pshot[jk * 10 + 0 + 6] = funcCos(90) * 4 * 2;
														break;
													case 4:
														pshot[jk * 10 + 0 + 1] = item[1 + ii * item_data[2]] << 16;
														pshot[jk * 10 + 0 + 5] = funcSin(180) * 4 * 2;
														pshot[jk * 10 + 0 + 6] = funcCos(180) * 4 * 2;
														break;
													case 5:
														pshot[jk * 10 + 2] = item[2 + ii * item_data[2]] << 16;
														pshot[jk * 10 + 0 + 5] = funcSin(270) * 4 * 2;
														pshot[jk * 10 + 0 + 6] = funcCos(270) * 4 * 2;
														break;
												}
											}
										}
									}
								}
								// Row 5, columns 1-4: a state-0 shot that touches the item snaps
								// to the 32-pixel grid by its centre, switches to state 1 and
								// plays sound 10. Example: x = 70 gives (70 + 16) / 32 = 2, so x
								// becomes 64. Because the snap sets state 1 first, a shot caught
								// here is not removed by the state-2 test in the same call.
								if (ik >= 1 && ik <= 4 && ix >= 5 && ix <= 5)
								{
									jk = 0;
									for (; jk < 50; jk++)
									{
										if (pshot[jk * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 1] >> 16) + 32 && pshot[jk * 10 + 0 + 1] >> 16 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 2] >> 16) + 32 && pshot[jk * 10 + 0 + 2] >> 16 < item[2 + ii * item_data[2]] + item_data[0])
										{
											if (pshot[jk * 10 + 0 + 7] == 0)
											{
												jl = (pshot[jk * 10 + 0 + 1] >> 16) + 16;
												jl /= 32;
												jm = (pshot[jk * 10 + 0 + 2] >> 16) + 16;
												jm /= 32;
												pshot[jk * 10 + 0 + 1] = (jl * 32) << 16;
												pshot[jk * 10 + 0 + 2] = (jm * 32) << 16;
												pshot[jk * 10 + 0 + 7] = 1;
												soundPlaySe(10);
											}
											if (pshot[jk * 10 + 0 + 7] == 2)
											{
												pshot[jk * 10 + 0] = 0;
											}
										}
									}
								}
								// Row 6, columns 1-4: any shot in state 0-2 that touches the item
								// is removed, and p_shot_set spawns type 3 at the shot's pixel
								// position.
								if (ik >= 1 && ik <= 4 && ix >= 6 && ix <= 6)
								{
									jk = 0;
									for (; jk < 50; jk++)
									{
										if (pshot[jk * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 1] >> 16) + 32 && pshot[jk * 10 + 0 + 1] >> 16 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 2] >> 16) + 32 && pshot[jk * 10 + 0 + 2] >> 16 < item[2 + ii * item_data[2]] + item_data[0])
										{
											if (pshot[jk * 10 + 0 + 7] == 0 || pshot[jk * 10 + 0 + 7] == 1 || pshot[jk * 10 + 0 + 7] == 2)
											{
												pshot[jk * 10 + 0] = 0;
												p_shot_set(pshot[jk * 10 + 0 + 1] >> 16, pshot[jk * 10 + 0 + 2] >> 16, 3, 0, 0);
											}
										}
									}
								}
								// Rows 2-5, columns 9-12 fire p_shot_set type 2 every 200 counts
								// of field 11, which counts only while gameflag[128] is 0. They
								// fire only when unlinked (-2) or sitting exactly at the linked
								// position plus offset, so they do not fire while moving. The
								// angle follows the row as above.
								if (ik >= 9 && ik <= 12 && ix >= 2 && ix <= 5)
								{
									if (gameflag[128] == 0)
									{
										item[11 + ii * item_data[2]]++;
									}
									if (item[11 + ii * item_data[2]] >= 200)
									{
										item[11 + ii * item_data[2]] = 0;
										if (item[ii * item_data[2] + 7] == -2 || (item[ii * item_data[2] + 1] == item[item[ii * item_data[2] + 7] * item_data[2] + 1] + item[4 + ii * item_data[2]] && item[ii * item_data[2] + 2] == item[item[ii * item_data[2] + 7] * item_data[2] + 2] + item[5 + ii * item_data[2]]))
										{
											soundPlaySe(8);
											int flag = ix;
											switch (flag)
											{
												case 2:
													p_shot_set(item[1 + ii * item_data[2]], item[2 + ii * item_data[2]], 2, 0, 0);
													break;
												case 3:
													p_shot_set(item[1 + ii * item_data[2]], item[2 + ii * item_data[2]], 2, 90, 0);
													break;
												case 4:
													p_shot_set(item[1 + ii * item_data[2]], item[2 + ii * item_data[2]], 2, 180, 0);
													break;
												case 5:
													p_shot_set(item[1 + ii * item_data[2]], item[2 + ii * item_data[2]], 2, 270, 0);
													break;
											}
										}
									}
								}
								break;
							case 10:
								if (ik == 7 && gameflag[128] == 0)
								{
									// Row 10 column 7 passes this slot's index to item_jmp while
									// gameflag[128] is 0.
									item_jmp(ii);
								}
								break;
							case 7:
								ij = 0;
								// Row 7: ij is set if the player touches the item, or else if any
								// live row-10 column-7 or row 2-6 item overlaps it, or if any
								// active shot overlaps it, measured with pinSize.
								if (item[1 + ii * item_data[2]] <= player[0] + char_size[3] && player[0] + char_size[2] < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < player[1] + (char_size[1] - 10) && player[1] + 5 < item[2 + ii * item_data[2]] + item_data[0] && sn == 1)
								{
									ij = 1;
								}
								else
								{
									jk = 0;
									for (; jk < item_data[1]; jk++)
									{
										if (item[jk * item_data[2]] != 0)
										{
											je = item[jk * item_data[2] + 3] % 100;
											jc = item[jk * item_data[2] + 3] / 100;
											if ((jc == 10 && je == 7)
											|| (jc == 2 || jc == 3 || jc == 4 || jc == 5 || jc == 6))
											{
												if (item[1 + ii * item_data[2]] < item[1 + jk * item_data[2]] + item_data[0] && item[1 + jk * item_data[2]] < item[1 + ii * item_data[2]] + item_data[0]
												&& item[2 + ii * item_data[2]] < item[2 + jk * item_data[2]] + item_data[0] && item[2 + jk * item_data[2]] < item[2 + ii * item_data[2]] + item_data[0])
												{
													ij = 1;
												}
											}
										}
									}
									//弾
									jk = 0;
									for (; jk < 50; jk++)
									{
										if (pshot[jk * 10 + 0 + 0] == 1 && item[1 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 1] >> 16) + pinSize
										&& (pshot[jk * 10 + 0 + 1] >> 16) + 2 < item[1 + ii * item_data[2]] + item_data[0] && item[2 + ii * item_data[2]] < (pshot[jk * 10 + 0 + 2] >> 16) + pinSize
										&& (pshot[jk * 10 + 0 + 2] >> 16) + 2 < item[2 + ii * item_data[2]] + item_data[0])
										{
											ij = 1;
										}
									}
								}
								// Field 11 latches contact, and field 4 is 1 only on the call the
								// contact begins, making a one-call pulse. Row-8 and row-9 items
								// in higher slots see it in the same call. Those in lower slots
								// see it on the next call, before this item clears it, so each
								// sees one pulse per press.
								if (ij == 1)
								{
									if (item[11 + ii * item_data[2]] == 0)
									{
										item[11 + ii * item_data[2]] = 1;
										if (item[4 + ii * item_data[2]] == 0)
										{
											soundPlaySe(6);
											item[4 + ii * item_data[2]] = 1;
										}
									}
									else
									{
										item[4 + ii * item_data[2]] = 0;
									}
								}
								else
								{
									item[4 + ii * item_data[2]] = 0;
									item[11 + ii * item_data[2]] = 0;
								}
								break;
							case 8:
							case 9:
								// Rows 8 and 9: a pulse from any row-7 item in the same column
								// flips the type between row 8 and row 9, keeping the column, and
								// spawns an effect. Example: type 803 becomes 903, and 903 becomes
								// 803.
								ij = 0;
								jk = 0;
								for (; jk < item_data[1]; jk++)
								{
									if (item[jk * item_data[2]] != 0)
									{
										je = item[jk * item_data[2] + 3] % 100;
										jc = item[jk * item_data[2] + 3] / 100;
										if (jc == 7 && je == ik)
										{
											if (item[jk * item_data[2] + 4] != 0)
											{
												ij = 1;
											}
										}
									}
								}
								if (ij != 0)
								{
									p_shot_f_set(item[1 + ii * item_data[2]] - 16, item[2 + ii * item_data[2]] - 16, 0);
									if (ix == 8)
									{
										item[3 + ii * item_data[2]] = 900 + ik;
									}
									else
									{
										item[3 + ii * item_data[2]] = 800 + ik;
									}
								}
								break;
						}
					}
				}
			}

			// one_event holds the type of the last item the player entered deeply, and it is
			// cleared after a call in which no item touched the player.
			if (iy == 0 && sn == 1)
			{
				one_event = 0;
			}
		}
	}
}
