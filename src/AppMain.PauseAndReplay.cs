/*
 * Runs several per-frame helpers over static int arrays, each split into fixed-size slots whose
 * first field is usually an active flag. Coins (kane) and jump effects (pjumpf) are filled by a
 * *_set call into the first free slot, then moved, drawn and freed by a *_disp call made each
 * frame. Magic shots (pmshot) follow the same pattern but keep 16.16 fixed-point positions and a
 * 'used' flag in field 2. World y counts upward, so drawing flips it against the screen or map
 * height and subtracts the d_x/d_y scroll. Other helpers handle pause-menu and map-view keys and
 * encode input as one bitmask per replay frame, saved to and loaded from per-stage files.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Vsh;

namespace GREEN_ISLAND
{
    public partial class AppMain
    {

        /// <summary>
        /// Returns the map tile value at pixel (x, y), replaced by 101 when the point lies inside
        /// an active item of certain types or inside an active player shot with field 7 set.
        /// Returns 0 when x is negative or beyond DISPLY_WIDTH.
        /// </summary>
        protected static int map1_item_j_bubble(int x, int y)
        {
            int ax = 0;
            int ay = 0;
            int variant = 0;
            int group = 0;
            ax = x / 32;
            // Map rows are stored top-down while y grows upward. For example, if MapInfo[1] is 15
            // then y = 40 gives ay = 15 - 1 - 1 = 13. A row below 0 is clamped to 0.
            ay = MapInfo[1] - 1 - y / 32;
            if (ay <= 0)
            {
                ay = 0;
            }
            if (x < 0)
            {
                return (0);
            }
            if (x > DISPLY_WIDTH)
            {
                return 0;
            }
            // map1 is row-major with MapInfo[0] tiles per row. The x range checks above run before
            // this index is used.
            int ret = map1[ax + ay * (MapInfo[0])];
            for (int i = 0; i < item_data[1]; i++)
            {
                if (item[i * item_data[2]] == 1)
                {
                    // An item's type value packs a group (the quotient) and a variant (the
                    // remainder) of a division by 100.
                    variant = item[3 + i * item_data[2]] % 100;
                    group = item[3 + i * (item_data[2])] / 100;
                    // Strict inequalities, so a point on an item's edge does not count.
                    // item_data[0] is used as the box size, item_data[1] as the item count and
                    // item_data[2] as the slot stride.
                    if (item[1 + i * (item_data[2])] < x && x < item[1 + i * (item_data[2])] + (item_data[0] - 1) && item[2 + i * item_data[2]] < y && y < item[2 + i * (item_data[2])] + item_data[0])
                    {
                        // && binds tighter than ||: group 3 with variant 1..4, any group 8, or
                        // group 10 with variant 7.
                        if (group == 3 && variant >= 1 && variant <= 4 || group == 8 || group == 10 && variant == 7)
                        {
                            ret = 101;
                            break;
                        }
                    }
                }
            }
            for (int i = 0; i < 50; i++)
            {
                // 50 shot slots of 10 ints. Fields 1 and 2 hold 16.16 fixed-point positions, so
                // >>16 gives pixels for the 32x32 box test.
                if (pshot[i * (10)] == 1 && pshot[i * 10 + 7] == 1)
                {
                    if (pshot[i * 10 + 1] >> 16 < x && x < (pshot[i * 10 + 1] >> 16) + 32 && pshot[i * 10 + 2] >> 16 < y && y < (pshot[i * 10 + 2] >> 16) + 32)
                    {
                        ret = 101;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Takes the first of 20 coin slots whose flag is 0. If all are in use the coin is silently
        /// dropped. Fields: 1/2 position, 5 gravity tick, 6 vertical speed, 7/8 animation frame and
        /// timer, 9 age.
        /// </summary>
        protected static void kane_set(int x, int y)
        {
            for (int i = 0; i < 20; i++)
            {
                if (kane[i * 10] == 0)
                {
                    kane[i * 10] = 1;
                    kane[1 + i * 10] = x;
                    kane[2 + i * 10] = y;
                    kane[4 + i * 10] = 0;
                    kane[3 + i * 10] = 0;
                    kane[5 + i * 10] = 0;
                    // A starting speed of 6 makes the coin rise about 8 pixels per frame (6*6*6/25
                    // = 8) before gravity pulls it down in k_jmp.
                    kane[6 + i * 10] = 6;
                    kane[7 + i * 10] = 0;
                    kane[8 + i * 10] = 0;
                    kane[9 + i * 10] = 0;
                    return;
                }
            }
        }
        /// <summary>
        /// Advances each active coin once per frame: it animates, ages, blinks, moves through k_jmp
        /// and is collected when it overlaps the player.
        /// </summary>
        protected static void kane_disp()
        {
            for (int i = 0; i < 20; i++)
            {
                if (kane[i * 10] == 1)
                {
                    kane[8 + i * 10] += 1;
                    if (kane[8 + i * 10] >= 10)
                    {
                        kane[8 + i * 10] = 0;
                        kane[7 + i * 10] += 1;
                        if (kane[7 + i * 10] >= 4)
                        {
                            kane[7 + i * 10] = 0;
                        }
                    }
                    // For the first 240 frames the coin is drawn every frame; after that it is
                    // drawn only on even ages, so it blinks for 60 frames before the slot is freed
                    // at age 300.
                    if (kane[9 + i * 10] % 2 == 0 || kane[9 + i * 10] < 240)
                    {
                        // The 32 subtracted from the flipped y lines up the sprite's bottom edge
                        // with the coin's world y.
                        BltRect(12, kane[1 + i * 10] - d_x, -kane[2 + i * 10] + DISPLY_HEIGHT - 32 - d_y, 128, 0, 32, 32);
                    }
                    kane[9 + i * 10] += 1;
                    if (kane[9 + i * 10] >= 300)
                    {
                        kane[i * 10] = 0;
                    }
                    // Field 5 cycles 0..9 and k_jmp applies gravity only when it is 0, that is
                    // once every 10 frames.
                    kane[5 + i * 10] += 1;
                    if (kane[5 + i * 10] >= 10)
                    {
                        kane[5 + i * 10] = 0;
                    }
                    k_jmp(i);

                    // Overlap uses a narrowed player box: x + 10 .. x + 22 horizontally and y + 5
                    // .. y + 32 vertically.
                    if (kane[1 + i * 10] < player[0] + 10 && player[0] + 22 < kane[1 + i * 10] + 32 && kane[2 + i * 10] < player[1] + 32 && player[1] + 5 < kane[2 + i * 10] + 32)
                    {
                        se_wav(15);
                        // player[8] counts collected coins and is capped at save_data[6].
                        player[8] += 1;
                        if (player[8] > save_data[6])
                        {
                            player[8] = save_data[6];
                        }
                        kane[i * 10] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Moves coin i vertically by a cubic function of its speed and stops it on floor tiles or
        /// turns it back at ceiling tiles. The tile math assumes a map 20 tiles wide and 16 rows
        /// high.
        /// </summary>
        protected static void k_jmp(int i)
        {
            // fy is the tile row just under the coin's feet, counted top-down. The column is taken
            // at the coin's horizontal center.
            int fy = 16 - (kane[2 + i * 10] + 28) / 32;
            int fxx = (kane[1 + i * 10] + 16) / 32;
            int fxxx = (kane[1 + i * 10] + 16) / 32;
            // A speed of 10 marks a coin that has landed; it no longer moves.
            if (kane[6 + i * 10] == 10)
            {
                return;
            }

            // Every 10 frames speed drops by 3, skipping values in -1..2 and never going below -8.
            // From 6 the sequence is 6, 3, 0 -> -3, -6, -9 -> -8.
            if (kane[5 + i * 10] == 0)
            {
                kane[6 + i * 10] = kane[6 + i * 10] - 3;
                if (kane[6 + i * 10] <= 2 && kane[6 + i * 10] > -2)
                {
                    kane[6 + i * 10] = -3;
                }
                if (kane[6 + i * 10] < -8)
                {
                    kane[6 + i * 10] = -8;
                }
            }
            // Outside x 0..610 the speed is zeroed, so the coin pauses until the next gravity
            // tick.
            if (kane[1 + i * 10] < 0 || kane[1 + i * 10] > 610)
            {
                kane[6 + i * 10] = 0;
            }
            // ff is -(speed cubed), so y changes by speed^3/25 with truncation toward zero. Speeds
            // 3, -3, -6 and -8 move +1, -1, -8 and -20 pixels per frame.
            int ff = -kane[6 + i * 10] * -kane[6 + i * 10] * -kane[6 + i * 10];
            kane[2 + i * 10] = kane[2 + i * 10] - ff / 25;
            // Row of the tile just above the coin's head, computed from the new y.
            int head_fy = 16 - (kane[2 + i * 10] + 32 + 32 + 16) / 32;

            // A coin above the top of the screen skips all tile checks.
            if (kane[2 + i * 10] > DISPLY_HEIGHT)
            {
                return;
            }
            if (kane[6 + i * 10] <= 0)
            {
                // Tiles in range 100..299 or 600..619 stop a falling coin. It is snapped
                // onto the tile top and marked as landed.
                if (map1[fxx + fy * 20] >= 100 && map1[fxx + fy * 20] <= 299 || map1[fxxx + fy * 20] >= 100 && map1[fxxx + fy * 20] <= 299 || map1[fxx + fy * 20] >= 600 && map1[fxx + fy * 20] <= 619 || map1[fxxx + fy * 20] >= 600 && map1[fxxx + fy * 20] <= 619)
                {
                    // Puts the coin's y 16 pixels below the top of the row under it.
                    kane[2 + i * 10] = (16 - fy) * 32 - 16;
                    kane[6 + i * 10] = 10;
                }
            }
            else
            {
                // A rising coin that hits a ceiling tile (100..119 or 200..219) starts
                // falling at once, and the slow-down counter is reset.
                if (map1[fxx + head_fy * 20] >= 100 && map1[fxx + head_fy * 20] <= 119 || map1[fxx + head_fy * 20] >= 200 && map1[fxx + head_fy * 20] <= 219 || map1[fxxx + head_fy * 20] >= 100 && map1[fxxx + head_fy * 20] <= 119 || map1[fxxx + head_fy * 20] >= 200 && map1[fxxx + head_fy * 20] <= 219)
                {
                    // Speed -1 gives 0 pixels per frame, so the coin hangs for about 10 frames.
                    // The next tick makes it -4, which moves it down 2 pixels per frame.
                    kane[6 + i * 10] = -1;
                    kane[5 + i * 10] = 0;
                }
            }
            // A coin that has fallen 14 pixels below the bottom is freed.
            if (kane[2 + i * 10] <= -14)
            {
                kane[i * 10] = 0;
            }
        }
        /// <summary>
        /// Takes the first free slot of 10 and starts its animation at frame 0. When none is free
        /// the effect is dropped.
        /// </summary>
        protected static void p_jump_f_set(int x, int y)
        {
            for (int i = 0; i < 10; i++)
            {
                if (pjumpf[i * 10] == 0)
                {
                    pjumpf[i * 10] = 1;
                    pjumpf[i * 10 + 1] = x;
                    pjumpf[i * 10 + 2] = y;
                    pjumpf[i * 10 + 5] = 0;
                    pjumpf[i * 10 + 6] = 0;
                    return;
                }
            }
        }
        protected static void p_jump_f_disp()
        {
            for (int i = 0; i < 10; i++)
            {
                if (pjumpf[i * 10] == 1)
                {
                    // Source x steps 32 pixels per frame from 128. The y flip here uses the map
                    // height MapInfo[3], not the display height.
                    BltRect(5, pjumpf[i * 10 + 1] - d_x, -pjumpf[i * 10 + 2] + MapInfo[3] - 32 - d_y, 128 + pjumpf[i * 10 + 6] * 32, 0, 32, 32);
                    pjumpf[i * 10 + 5]++;
                    // Each of the 4 frames is shown 5 times; after 20 frames the slot is freed.
                    if (pjumpf[i * 10 + 5] >= 5)
                    {
                        pjumpf[i * 10 + 5] = 0;
                        pjumpf[i * 10 + 6]++;
                        if (pjumpf[i * 10 + 6] >= 4)
                        {
                            pjumpf[i * 10 + 6] = 0;
                            pjumpf[i * 10] = 0;
                        }
                    }
                }
            }
        }
        protected static void screen_BackupPlane()
        {
        }
        /// <summary>
        /// Draws the window images and a cursor beside option demo_act[0] (0..2), 32 pixels per
        /// row. demo_act[1] counts 0..39 and is divided by 10 to pick one of four 16-pixel cursor
        /// frames.
        /// </summary>
        protected static void window_disp()
        {
            Blt(24, 0, 130);
            BltRect(61, 260, 192 + 32 * demo_act[0], demo_act[1] / 10 * 16, 0, 16, 16);

            Blt(60, 160, 120);
            demo_act[1] = demo_act[1] + 1;
            if (demo_act[1] >= 40)
            {
                demo_act[1] = 0;
            }
        }
        /// <summary>
        /// Handles keys for the three-option window. The two direction keys move the selection with
        /// wrap-around: 0 going back becomes 2, and 2 going forward becomes 0. Only one of the
        /// three checked keys acts per frame.
        /// </summary>
        protected static void window_keys()
        {
            if (IsPushKey(gameflag[0]))
            {
                soundPlaySe(5);
                demo_act[0] = demo_act[0] - 1;
                if (demo_act[0] < 0)
                {
                    demo_act[0] = 2;
                }
            }
            else
            {
                if (IsPushKey(gameflag[1]))
                {
                    soundPlaySe(5);
                    demo_act[0] = demo_act[0] + 1;
                    if (demo_act[0] > 2)
                    {
                        demo_act[0] = 0;
                    }
                }
                else
                {
                    if (IsPushKey(gameflag[10]))
                    {
                        sn = 1;
                    }
                }
            }
            // Option 0 sets sn to 1, like cancel and the gameflag[10] key. Option 1 sets
            // gameflag[71] and sn to 10. Option 2 picks scene 6 or 1 by gameflag[129] and sets sn
            // to 10.
            if (IsPushOKKey())
            {
                if (demo_act[0] == 0)
                {
                    sn = 1;
                }
                if (demo_act[0] == 1)
                {
                    gameflag[71] = 1;
                    sn = 10;
                }
                if (demo_act[0] == 2)
                {
                    if (gameflag[129] != 0)
                    {
                        Set_Scene(6);
                    }
                    else
                    {
                        Set_Scene(1);
                    }
                    sn = 10;
                }
            }
            if (IsPushCancelKey())
            {
                sn = 1;
            }
        }
        /// <summary>
        /// Steps save_data[3] between 1 and gameflag[121], keeps player inside the map and leaves
        /// for scene 1 on OK or cancel.
        /// </summary>
        protected static void mapviwe_keys()
        {
            IsPressKey(gameflag[0]);
            IsPressKey(gameflag[1]);
            if (IsPushKey(gameflag[2]) && save_data[3] > 1)
            {
                soundPlaySe(5);
                save_data[3] = save_data[3] - 1;
                sn = 10;
                // The music changes only when stepping across a block of ten: going down into 10,
                // 20..50 starts track 1..5, the track of that lower block.
                if (save_data[3] == 10)
                {
                    soundPlayBgm(1);
                }
                if (save_data[3] == 20)
                {
                    soundPlayBgm(2);
                }
                if (save_data[3] == 30)
                {
                    soundPlayBgm(3);
                }
                if (save_data[3] == 40)
                {
                    soundPlayBgm(4);
                }
                if (save_data[3] == 50)
                {
                    soundPlayBgm(5);
                }
            }
            if (IsPushKey(gameflag[3]) && save_data[3] < gameflag[121])
            {
                soundPlaySe(5);
                save_data[3] = save_data[3] + 1;
                sn = 10;
                // Going up into 1, 11..41 starts track 1..5, so each value from 10k+1 to 10k+10
                // pairs with track k+1.
                if (save_data[3] == 1)
                {
                    soundPlayBgm(1);
                }
                if (save_data[3] == 11)
                {
                    soundPlayBgm(2);
                }
                if (save_data[3] == 21)
                {
                    soundPlayBgm(3);
                }
                if (save_data[3] == 31)
                {
                    soundPlayBgm(4);
                }
                if (save_data[3] == 41)
                {
                    soundPlayBgm(5);
                }
            }
            // Clamps player[0] to 0..MapInfo[2]-char_size[0] and player[1] to
            // 0..MapInfo[3]-char_size[1].
            if (player[0] < 0)
            {
                player[0] = 0;
            }
            if (player[0] > MapInfo[2] - char_size[0])
            {
                player[0] = MapInfo[2] - char_size[0];
            }
            if (player[1] <= 0)
            {
                player[1] = 0;
            }
            if (player[1] >= MapInfo[3] - char_size[1])
            {
                player[1] = MapInfo[3] - char_size[1];
            }
            if (IsPushOKKey())
            {
                Set_Scene(1);
                sn = 10;
            }
            if (IsPushCancelKey())
            {
                Set_Scene(1);
                sn = 10;
            }
        }
        /// <summary>
        /// Absolute value. For int.MinValue the unchecked negation wraps and the same negative
        /// value is returned.
        /// </summary>
        private int labs(int para)
        {
            int i = 0;
            i = para;
            if (para < 0)
            {
                i = para * -1;
            }
            return i;
        }
        /// <summary>
        /// Launches one magic shot from the player. muki 0..4 maps x to 0, 45, 90, 135 or 180, any
        /// other muki leaves it 0, and p3 == 1 mirrors it by negating x.
        /// </summary>
        protected static void p_mgc_set(int muki, int p3)
        {
            int i;
            int k;
            int x = 0;
            if (muki == 0)
            {
                x = 0;
            }
            else
            {
                if (muki == 1)
                {
                    x = 45;
                }
                else
                {
                    if (muki == 2)
                    {
                        x = 90;
                    }
                    else
                    {
                        if (muki == 3)
                        {
                            x = 135;
                        }
                        else
                        {
                            if (muki == 4)
                            {
                                x = 180;
                            }
                        }
                    }
                }
            }
            if (p3 == 1)
            {
                x = x * -1;
            }
            for (i = 0; i < 1; i++)
            {
                int y = 5;
                for (k = 0; k < 40; k++)
                {
                    // Field 2 is the 'used' flag. The first free slot of 40 is taken; if none is
                    // free nothing fires.
                    if (pmshot[k * 20 + 2] == 0)
                    {
                        // Velocities are funcSin/funcCos of x times 5. They are added to positions
                        // 5/6, which start as player coordinates shifted into 16.16 fixed point.
                        pmshot[k * 20] = funcSin(x) * y;
                        pmshot[k * 20 + 1] = funcCos(x) * y;
                        pmshot[k * 20 + 2] = 1;
                        pmshot[k * 20 + 3] = 0;
                        pmshot[k * 20 + 4] = 0;
                        pmshot[k * 20 + 5] = player[0] << 16;
                        pmshot[k * 20 + 6] = player[1] << 16;
                        pmshot[k * 20 + 7] = muki;
                        pmshot[k * 20 + 8] = 0;
                        pmshot[k * 20 + 9] = 0;
                        pmshot[k * 20 + 10] = 0;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Draws and moves each used magic shot, frees it off screen, and ends it with hit effects
        /// when it hits a map value between 100 and 220.
        /// </summary>
        protected static void p_mgc_disp()
        {
            for (int i = 0; i < 40; i++)
            {
                if (pmshot[i * 20 + 2] == 1)
                {
                    BltRect(4, (pmshot[i * 20 + 5] >> 16) - d_x, DISPLY_HEIGHT - (pmshot[i * 20 + 6] >> 16) - 32 - d_y, 0, 96, 32, 32);
                    pmshot[i * 20 + 5] = pmshot[i * 20] + pmshot[i * 20 + 5];
                    pmshot[i * 20 + 6] = pmshot[i * 20 + 1] + pmshot[i * 20 + 6];
                    // The shot is freed once it is more than 32 pixels past the left or bottom
                    // edge, or past the right or top edge.
                    if (pmshot[i * 20 + 5] >> 16 > DISPLY_WIDTH || pmshot[i * 20 + 5] >> 16 < -32)
                    {
                        pmshot[i * 20 + 2] = 0;
                    }
                    if (pmshot[i * 20 + 6] >> 16 > DISPLY_HEIGHT || pmshot[i * 20 + 6] >> 16 < -32)
                    {
                        pmshot[i * 20 + 2] = 0;
                    }
                    // The map is probed at the sprite's center, 16 pixels in from its corner.
                    if (map1_item_j((pmshot[i * 20 + 5] >> 16) + 16, (pmshot[i * 20 + 6] >> 16) + 16) >= 100 && map1_item_j((pmshot[i * 20 + 5] >> 16) + 16, (pmshot[i * 20 + 6] >> 16) + 16) <= 220)
                    {
                        pmshot[i * 20 + 2] = 0;
                        p_shot_f2_set((pmshot[5 + i * 20] >> 16) + 15, (pmshot[6 + i * 20] >> 16) + 15, 0);
                        if (pmshot[3 + i * 20] == 2)
                        {
                            // rand.Next() is never negative, so each offset falls in -16..15. With
                            // field 3 equal to 2 three scattered effects spawn, otherwise one at
                            // the shot's corner.
                            p_shot_f_set((pmshot[5 + i * 20] >> 16) + rand.Next() % 32 - 16, (pmshot[6 + i * 20] >> 16) + rand.Next() % 32 - 16, 0);
                            p_shot_f_set((pmshot[5 + i * 20] >> 16) + rand.Next() % 32 - 16, (pmshot[6 + i * 20] >> 16) + rand.Next() % 32 - 16, 0);
                            p_shot_f_set((pmshot[5 + i * 20] >> 16) + rand.Next() % 32 - 16, (pmshot[6 + i * 20] >> 16) + rand.Next() % 32 - 16, 0);
                        }
                        else
                        {
                            p_shot_f_set(pmshot[5 + i * 20] >> 16, pmshot[6 + i * 20] >> 16, 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Packs this frame's input into a bitmask stored at replay[replay_time]. Bits 1 and 2 are
        /// exclusive, as are 4 and 8, with the first key winning. For example, holding gameflag[2]
        /// while pushing gameflag[4] stores 1 | 16 = 17.
        /// </summary>
        protected static void replay_input_save()
        {
            int p = 0;
            if (IsPressKey(gameflag[2]))
            {
                p |= 1;
            }
            else
            {
                if (IsPressKey(gameflag[3]))
                {
                    p |= 2;
                }
            }
            if (IsPressKey(gameflag[0]))
            {
                p |= 4;
            }
            else
            {
                if (IsPressKey(gameflag[1]))
                {
                    p |= 8;
                }
            }
            if (IsPushKey(gameflag[4]) || IsPushKey(gameflag[6]))
            {
                p |= 16;
            }
            if (IsPressKey(gameflag[5]) || IsPressKey(gameflag[7]))
            {
                p |= 32;
            }
            // Parsed as push of gameflag[5], or push of gameflag[0] while gameflag[133] is 1.
            if (IsPushKey(gameflag[5]) || IsPushKey(gameflag[0]) && gameflag[133] == 1)
            {
                p |= 64;
            }
            replay[replay_time] = p;
        }
        /// <summary>
        /// Unpacks replay[replay_time] so that bit 1&lt;&lt;n sets replay_load_key[n] for n 0..6.
        /// Entries 7..9 are cleared and stay 0. A stored 17 sets entries 0 and 4.
        /// </summary>
        protected static void replay_input_load()
        {
            int i;
            int w = 0;
            for (i = 0; i < 10; i++)
            {
                replay_load_key[i] = 0;
            }
            w = replay[replay_time];
            if ((w & 64) != 0)
            {
                replay_load_key[6] = 1;
            }
            if ((w & 32) != 0)
            {
                replay_load_key[5] = 1;
            }
            if ((w & 16) != 0)
            {
                replay_load_key[4] = 1;
            }
            if ((w & 8) != 0)
            {
                replay_load_key[3] = 1;
            }
            if ((w & 4) != 0)
            {
                replay_load_key[2] = 1;
            }
            if ((w & 2) != 0)
            {
                replay_load_key[1] = 1;
            }
            if ((w & 1) != 0)
            {
                replay_load_key[0] = 1;
            }
        }
        protected static void replay_file_save_w()
        {
        }
        /// <summary>
        /// Only type 0 saves: it flags the current save_data[3] in replaysave_req and writes the
        /// whole replay array.
        /// </summary>
        protected static void replay_file_save(int type)
        {
            if (type == 0)
            {
                replaysave_req[save_data[3]] = 1;
                // The name is "1" followed by replay_data_ and save_data[3]; for 5 it is
                // "1replay_data_5.dat". replay_file_load builds the same name.
                SaveDataSet(String.Format("{0}replay_data_{1}.dat", 1, save_data[3]), replay);
            }
        }
        /// <summary>
        /// When gameflag[125] is nonzero, nothing is loaded and 1 is returned. Otherwise LoadFile's
        /// result is passed back.
        /// </summary>
        protected static int replay_file_load()
        {
            int imret = 1;
            if (gameflag[125] == 0)
            {
                imret = SaveDataGet(String.Format("{0}replay_data_{1}.dat", 1, save_data[3]), replay);
            }
            return imret;
        }
        protected static void debugdisp()
        {
        }
        /// <summary>
        /// Thin wrappers, so the replay code touches storage only through these two names.
        /// </summary>
        protected static void SaveDataSet(string fn, int[] data)
        {
            SaveFile(fn, data);
        }
        protected static int SaveDataGet(string fn, int[] data)
        {
            return LoadFile(fn, data);
        }
    }
}
