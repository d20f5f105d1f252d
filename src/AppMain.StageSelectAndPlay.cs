/*
 * Runs the ending sequence, the stage-select screen, and the setup, per-frame input and teardown
 * of a play session, all as static methods sharing AppMain's static arrays. The ending and the
 * stage-select drawing each advance their own frame counters (demo_end, a) on every call. Stage
 * select moves a cursor in csl that maps to a stage number as csl[1] * 10 + csl[0] + 1. Launching
 * a stage builds a record in gameflag2 and writes it as work.sav before switching to scene 2, and
 * act_init reads work.sav back into save_data to choose maps, items, enemies, replay data and
 * music. act_keys then runs each frame, reading keys or replay data depending on gameflag[132],
 * moving the player and triggering transitions at the screen edges.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Audio;

namespace GREEN_ISLAND
{
    public partial class AppMain
    {
        /* エンディングのデモ用 */
        protected static void ending_drow()
        {
            // demo_end[0] counts frames within the current phase and demo_end[1] selects the
            // phase. Each phase resets the counter to 0 and moves to the next phase once its own
            // frame limit is passed, so the ending advances only by calling this once per frame.
            demo_end[0]++;

            if (demo_end[1] == 0)
            {
                Blt(12, 0, 0);
                Blt(2, 0, 0);
                // The 64x64 sprite from image 50 is drawn at x 280 and walks down the screen: at
                // counter 0 its y is 240 - 180 = 60, and at 360 it is 240. Its source x alternates
                // between 0 and 64 on every frame.
                BltRect(50, 280, 240 - ((360 - demo_end[0]) / 2),
                       (demo_end[0] % 2) * 64, 0, 64, 64);

                // The test is strictly greater than 360, so this phase lasts 361 frames.
                if (demo_end[0] > 360)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 1)
            {
                Blt(12, 0, 0);
                // k grows one pixel every two frames and is capped at 32, the tile size, so the
                // reveal completes after 64 frames and the rest of the 121 frames show the full
                // image.
                int k = demo_end[0] / 2;

                if (k > 32) k = 32;

                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 15; j++)
                    {
                        // Each cell of the 20 x 15 grid of 32-pixel cells (640 by 480 in all)
                        // copies the top-left k by k corner of the same cell of image 13 onto that
                        // spot, so image 13 appears as growing squares over image 12.
                        BltRect(13, i * 32, j * 32, i * 32, j * 32, k, k);
                    }
                }
                // Image 3 is drawn last so it stays on top of the reveal.
                Blt(3, 0, 0);

                if (demo_end[0] > 120)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 2)
            {
                Blt(13, 0, 0);
                int k = demo_end[0] / 2;

                if (k > 32) k = 32;

                for (int i = 0; i < 20; i++)
                {
                    for (int j = 0; j < 15; j++)
                    {
                        // This is the same tile reveal as phase 1, but image 14 is sampled 220
                        // pixels lower than it is drawn. That matches phase 3's start, where image
                        // 14 is drawn at y -220, so the picture does not jump between the phases.
                        BltRect(14, i * 32, j * 32, i * 32, j * 32 + 220, k, k);
                    }
                }
                Blt(3, 0, 0);

                if (demo_end[0] > 120)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 3)
            {
                // k is capped at 220, so image 14 slides down from y=-220 to y=0 over 220 frames
                // and then holds until the counter passes 480.
                int k = demo_end[0];

                if (k > 220) k = 220;
                Blt(14, 0, -220 + k);
                Blt(3, 0, 0);

                if (demo_end[0] > 480)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 4)
            {
                // Phases 4 to 10 use a column wipe. k grows one pixel every three frames up to 32,
                // and each of the 20 strips shows the left k pixels of its 32-pixel column over
                // the full display height, so a wipe finishes after 96 frames.
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                for (int i = 0; i < 20; i++)
                {
                    BltRect(15, 32 * i, 0, 32 * i, 0, k, DISPLY_HEIGHT);
                }

                // Image 4 appears only once the wipe has finished.
                if (k == 32)
                {
                    Blt(4, 0, 0);
                }
                // This phase runs 761 frames.
                if (demo_end[0] > 600 + 160)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 5)
            {
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                // Image 15, wiped in during phase 4, is redrawn whole as the base before image 16
                // is wiped over it.
                Blt(15, 0, 0);
                for (int i = 0; i < 20; i++)
                {
                    BltRect(16, 32 * i, 0, 32 * i, 0, k, DISPLY_HEIGHT);
                }
                Blt(4, 0, 0);

                if (demo_end[0] > 600)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 6)
            {
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                for (int i = 0; i < 20; i++)
                {
                    BltRect(17, 32 * i, 0, 32 * i, 0, k, DISPLY_HEIGHT);
                }
                Blt(5, 0, 0);

                // Phase 6 ends after 181 frames, and phase 7 then shows image 17 whole under the
                // shaking layer.
                if (demo_end[0] > 180)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 7)
            {
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                Blt(17, 0, 0);
                // rand.Next() is non-negative, so each offset is 0 to 4 minus 2. This shakes image
                // 18 by up to two pixels on each axis every frame.
                Blt(18, rand.Next() % 5 - 2, rand.Next() % 5 - 2);
                Blt(5, 0, 0);

                if (demo_end[0] > 690)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 8)
            {
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                for (int i = 0; i < 20; i++)
                {
                    // Phase 8 wipes image 10 in, and no base image is drawn in this method.
                    BltRect(10, 32 * i, 0, 32 * i, 0, k, DISPLY_HEIGHT);
                }

                if (demo_end[0] > 120)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 9)
            {
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                // Phases 9 and 10 both use image 10 as the base and wipe images 6 and then 7 over
                // it.
                Blt(10, 0, 0);
                for (int i = 0; i < 20; i++)
                {
                    BltRect(6, 32 * i, 0, 32 * i, 0, k, DISPLY_HEIGHT);
                }

                if (demo_end[0] > 720)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 10)
            {
                int k = demo_end[0] / 3;

                if (k > 32) k = 32;

                Blt(10, 0, 0);
                for (int i = 0; i < 20; i++)
                {
                    BltRect(7, 32 * i, 0, 32 * i, 0, k, DISPLY_HEIGHT);
                }

                if (demo_end[0] > 240)
                {
                    demo_end[0] = 0;
                    demo_end[1]++;
                }
            }
            else if (demo_end[1] == 11)
            {
                // The last phase holds images 10 and 7 and rewrites the counter and the phase on
                // every frame, so the ending stays on this picture. Nothing in this method moves
                // it on.
                Blt(10, 0, 0);
                Blt(7, 0, 0);
                demo_end[0] = 0;
                demo_end[1] = 11;
            }
            else
            {
                // This branch is reached only when demo_end[1] holds a value outside 0 to 11,
                // which this method never sets. It then sets gameflag[100], clears gameflag[40]
                // and returns to scene 1.
                gameflag[100] = 1;
                gameflag[40] = 0;
                Set_Scene(1);
                scene_exit = 0;
            }
        }

        /* ステージセレクト用初期化処理 */
        protected static void stageselect_init()
        {

            // scene_exit is set to 1 here and set back to 0 beside every Set_Scene call in
            // stageselect_keys.
            scene_exit = 1;
            mode = 0;

            // The animation counters, the cursor and the target table are cleared before the
            // cursor is rebuilt from gameflag[120].
            Array.Clear(a, 0, a.Length);
            Array.Clear(csl, 0, csl.Length);
            Array.Clear(target_save, 0, target_save.Length);

            // The cursor is placed on the stage number in gameflag[120], the inverse of csl[1] *
            // 10 + csl[0] + 1. For example, 25 gives column 2, row 4. A multiple of ten such as 30
            // would give row -1, so that case is moved to row 9 of the previous column (column 2).
            csl[1] = gameflag[120] / 10;
            csl[0] = (gameflag[120]) % 10 - 1;
            if (gameflag[120] % 10 == 0)
            {
                csl[1] = csl[1] - 1;
                csl[0] = 9;
            }

            // target_save is filled from the "target" resource. The drawing code compares its
            // entries at 200+, 300+ with the gameflag entries at the same indices.
            ResDataGet("target", target_save);

            // stageselect_keys sets gameflag[70] to 1 when a stage is launched, and act_init
            // clears it. While it is 0, BGM 0 is started here at master volume 100, and the flag
            // is cleared in either case.
            if (gameflag[70] == 0)
            {
                soundSetVolumeMasterBgm(100);
                soundPlayBgm(0);
            }
            gameflag[70] = 0;
        }

        /* ステージセレクト画面を抜ける時の処理 */
        protected static void stageselect_relese()
        {

            int i;

            // Bitmap slots 0 to 99 are freed, and BGM 0, the track stageselect_init starts, is
            // stopped.
            for (i = 0; i < 100; i++)
            {
                ReleaseBitmap(i);
            }

            soundStopBgm(0);
        }

        /* ステージセレクト用キー入力処理 */
        protected static void stageselect_keys()
        {
            // The key codes in gameflag[0] and gameflag[1] move the row csl[0] through 0 to 10
            // with wrap-around. Row 10 is an extra entry after the ten stages of a column that
            // leaves the screen. Because of the else-if, only one of the two keys counts per
            // frame.
            if (IsPushKey(gameflag[0]))
            {
                soundPlaySe(5);
                csl[0]--;
                if (csl[0] < 0)
                {
                    csl[0] = 10;
                }
            }
            else if (IsPushKey(gameflag[1]))
            {
                soundPlaySe(5);
                csl[0]++;
                if (csl[0] >= 11)
                {
                    csl[0] = 0;
                }
            }

            // The key codes in gameflag[2] and gameflag[3] move the column csl[1] through 0 to 4,
            // wrapping. This gives five columns of ten stages, numbered 1 to 50.
            if (IsPushKey(gameflag[2]))
            {
                soundPlaySe(5);
                csl[1]--;
                if (csl[1] < 0)
                {
                    csl[1] = 4;
                }
            }
            else if (IsPushKey(gameflag[3]))
            {
                soundPlaySe(5);
                csl[1]++;
                if (csl[1] >= 5)
                {
                    csl[1] = 0;
                }
            }

            if (IsPushOKKey())
            {
                // Confirming on row 10 goes back to scene 1, the same as the cancel key.
                if (csl[0] == 10)
                {
                    Set_Scene(1);
                    scene_exit = 0;
                }
                else
                {
                    // A stage can be launched only if its number is at most gameflag[121]. For
                    // example, column 1, row 3 is stage 14 and needs gameflag[121] >= 14;
                    // otherwise SE 4 plays and nothing else changes.
                    if (csl[1] * 10 + (csl[0] + 1) <= gameflag[121])
                    {
                        // ResetGameflag2 comes first so that stageselect_init_save_data fills a
                        // cleared gameflag2. That buffer is then written as work.sav, which
                        // act_init reads back into save_data.
                        ResetGameflag2();
                        stageselect_init_save_data();
                        gameflag[127] = 0;
                        gameflag[123] = -1;
                        gameflag[132] = 0;
                        // gameflag[70] = 1 makes act_init start the music for the chosen stage's
                        // group of ten.
                        gameflag[70] = 1;
                        gameflag[128] = 0;
                        gameflag[129] = 1;

                        SaveDataSet("work.sav", gameflag2);
                        // gameflag2 is reset again, so item_wk.sav is written with the reset
                        // contents rather than the stage record.
                        ResetGameflag2();
                        SaveDataSet("item_wk.sav", gameflag2);

                        gameflag[40] = 4;
                        Set_Scene(2);
                        scene_exit = 0;
                        // Returning here keeps the cancel check below from overriding the scene
                        // change in the same frame.
                        return;
                    }
                    else
                    {
                        soundPlaySe(4);
                    }
                }
            }

            if (IsPushCancelKey())
            {
                Set_Scene(1);
                scene_exit = 0;
            }
        }

        /* ステージセレクト用描画処理 */
        protected static void stageselect_drow()
        {
            int i, j, k, x = 0, y;
            int scs_flag = 0;

            ClearSecondary();

            int h = 0;

            // When gameflag[126] is 1, every record index is shifted by 50 so the second set of 50
            // entries is read. stageselect_init_save_data records the same choice as 2 rather than
            // 1 in gameflag2[2].
            if (gameflag[126] == 1)
                h += 50;

            // a[0] cycles 0 to 100 and scrolls the background. a[1] cycles 0 to 39 and picks one
            // of four 16-pixel cursor frames through (a[1] / 10) * 16.
            a[0]++;
            if (a[0] > 100) a[0] = 0;

            a[1]++;
            if (a[1] >= 40) a[1] = 0;

            for (i = 0; i < 10; i++)
            {
                for (j = 0; j < 8; j++)
                {
                    // Image 5 is tiled on a 10 x 8 grid of 100-pixel steps, shifted up and left by
                    // a[0], so the scroll repeats every 101 frames.
                    Blt(5, i * 100 - a[0], j * 100 - a[0]);
                }
            }

            scs_flag = 0;

            for (i = 0; i < 5; i++)
            {
                for (j = 0; j < 10; j++)
                {
                    // y is the stage number for column i and row j, whose entry is drawn at x 30 +
                    // i * 128, y 64 + j * 16.
                    y = i * 10 + (j + 1);

                    // scs_flag counts how many of three conditions hold: target_save at least the
                    // gameflag value at index 200+, the same at index 300+, and a nonzero gameflag
                    // at index 400+. The count 0 to 3 picks the 14-pixel strip of image 3 at
                    // source y 144 + count * 14.
                    scs_flag = 0;
                    if (target_save[200 + y + h] >= gameflag[200 + y + h])
                    {
                        scs_flag++;
                    }
                    if (target_save[300 + y + h] >= gameflag[300 + y + h])
                    {
                        scs_flag++;
                    }
                    if (gameflag[400 + y + h] != 0)
                    {
                        scs_flag++;
                    }

                    BltRect(3, 30 + i * 128, 64 + j * 16, 0, 144 + scs_flag * 14, 82, 14);
                }
            }

            Blt(2, 0, 0);

            // Row 10 has no stage, so only the animated cursor is drawn at a fixed spot.
            if (csl[0] == 10)
            {
                BltRect(3, 256, 232, (a[1] / 10) * 16, 0, 16, 16);
            }
            else
            {
                // The first two numbers shown are csl[1] + 1 and the stage number. For example,
                // column 2, row 4 shows 3 and 25.
                BltNumericImage(csl[1] + 1, 1, 348, 270, 18, 0, 0, 20, 16);
                BltNumericImage(csl[0] + 1 + (csl[1] * 10), 2, 384, 270, 18, 0, 0, 20, 16);
                BltRect(3, csl[1] * 128, 64 + (csl[0] * 16), (a[1] / 10) * 16, 0, 16, 16);
                // y is recomputed for the selected stage and reused by the whole detail panel
                // below.
                y = csl[1] * 10 + (csl[0] + 1);

                // get2keta is called on the same value with 1, 100 and 10000, and the three
                // results are drawn at x 500, 440 and 380. The gameflag value goes on the row at y
                // 296.
                x = get2keta(gameflag[200 + y + h], 1);
                BltNumericImage(x, 2, 500, 296, 18, 0, 0, 20, 16);
                x = get2keta(gameflag[200 + y + h], 100);
                BltNumericImage(x, 2, 440, 296, 18, 0, 0, 20, 16);
                x = get2keta(gameflag[200 + y + h], 10000);
                BltNumericImage(x, 2, 380, 296, 18, 0, 0, 20, 16);

                // The value at index 300 + y + h is drawn with BltNumericImage2 instead: gameflag
                // at y 356 and target_save at y 372.
                BltNumericImage2(gameflag[300 + y + h], 3, 360, 356, 18, 0, 0, 20, 16);

                // The same three-part layout shows the target_save value on the row at y 312.
                x = get2keta(target_save[200 + y + h], 1);
                BltNumericImage(x, 2, 500, 312, 18, 0, 0, 20, 16);
                x = get2keta(target_save[200 + y + h], 100);
                BltNumericImage(x, 2, 440, 312, 18, 0, 0, 20, 16);
                x = get2keta(target_save[200 + y + h], 10000);
                BltNumericImage(x, 2, 380, 312, 18, 0, 0, 20, 16);

                BltNumericImage2(target_save[300 + y + h], 3, 360, 372, 18, 0, 0, 20, 16);

                // Each condition used for scs_flag also picks its badge. When it holds, a 64x64
                // icon from source row 264 is drawn with two small sprites whose source x toggles
                // between 64 and 74 every 10 frames of a[0]. When it fails, the icon at source 0,
                // 200 is drawn.
                if (target_save[200 + y + h] >= gameflag[200 + y + h])
                {
                    BltRect(3, 0, 276, 0, 264, 64, 64);
                    BltRect(3, 10, 280, ((a[0] / 10) % 2) * 10 + 64, 210, 10, 14);
                    BltRect(3, 40, 290, ((a[0] / 10) % 2) * 10 + 64, 210, 10, 14);
                }
                else
                {
                    BltRect(3, 0, 276, 0, 200, 64, 64);
                }

                if (target_save[300 + y + h] >= gameflag[300 + y + h])
                {
                    BltRect(3, 0, 340, 64, 264, 64, 64);
                    BltRect(3, 10, 344, ((a[0] / 10) % 2) * 10 + 64, 210, 10, 14);
                    BltRect(3, 40, 354, ((a[0] / 10) % 2) * 10 + 64, 210, 10, 14);
                }
                else
                {
                    BltRect(3, 0, 340, 0, 200, 64, 64);
                }

                // The third condition also picks the strip of image 18 at 380, 428: 400 pixels
                // wide from source y 352 when it holds, and 200 pixels wide from source y 336
                // otherwise.
                if (gameflag[400 + y + h] != 0)
                {
                    BltRect(18, 380, 428, 0, 352, 400, 16);
                    BltRect(3, 0, 404, 128, 264, 64, 64);
                    BltRect(3, 10, 412, ((a[0] / 10) % 2) * 10 + 64, 210, 10, 14);
                    BltRect(3, 40, 432, ((a[0] / 10) % 2) * 10 + 64, 210, 10, 14);
                }
                else
                {
                    BltRect(18, 380, 428, 0, 336, 200, 16);
                    BltRect(3, 0, 404, 0, 200, 64, 64);
                }

            }
        }
        /// <summary>
        /// Builds the record that stageselect_keys writes as work.sav. gameflag2[2] becomes the
        /// value act_init uses as stage (2 when gameflag[126] is 1, otherwise 1), and gameflag2[3]
        /// becomes the selected stage number, which act_init uses as the map number s. The stage
        /// number is also kept in gameflag[120] so that stageselect_init can restore the cursor.
        /// Only indices 0 to 10, 20 to 22, 30 to 34 and 40 to 43 are written, so the caller must
        /// clear gameflag2 first.
        /// </summary>
        protected static void stageselect_init_save_data()
        {
            gameflag2[0] = 256;
            gameflag2[1] = 48;

            if (gameflag[126] == 1)
            {
                gameflag2[2] = 2;
            }
            else
            {
                gameflag2[2] = 1;
            }

            gameflag[120] = csl[1] * 10 + (csl[0] + 1);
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

        /* 初期化処理 */
        protected static void act_init()
        {
            // Every per-play counter and array is reset before loading, so nothing from an earlier
            // play survives into this one.
            scene_exit = 1;

            sn = 0;

            bak_cnt = 0;
            bak_alldrow = 1;

            d_x = 0;
            d_y = 0;

            next_px = 0;
            next_py = 0;

            stage = 0;
            Jump_counts = 0;
            snack_count = 0;
            all_snack_count = 0;

            // replay_time starts at 1, and act_keys caps it at replay_time_MAX, 600 * 18 = 10800
            // frames.
            replay_time = 1;
            replay_time_MAX = 600 * 18;

            replay_save_flag = 0;

            one_event = 0;

            map_rot_info = 0;

            secretitemget = 0;

            Array.Clear(player, 0, player.Length);
            Array.Clear(demo_act, 0, demo_act.Length);
            Array.Clear(map1, 0, map1.Length);
            Array.Clear(map2, 0, map2.Length);
            Array.Clear(map_data, 0, map_data.Length);
            Array.Clear(pshot, 0, pshot.Length);
            Array.Clear(pshotf, 0, pshotf.Length);
            Array.Clear(pshotf2, 0, pshotf2.Length);
            Array.Clear(pmshot, 0, pmshot.Length);
            Array.Clear(pjumpf, 0, pjumpf.Length);
            Array.Clear(item, 0, item.Length);
            Array.Clear(item_wk, 0, item_wk.Length);
            Array.Clear(enemy, 0, enemy.Length);
            Array.Clear(mgc_e, 0, mgc_e.Length);
            Array.Clear(p_ef, 0, p_ef.Length);
            Array.Clear(kane, 0, kane.Length);

            Array.Clear(save_data, 0, save_data.Length);
            Array.Clear(test, 0, test.Length);
            Array.Clear(rayer, 0, rayer.Length);
            Array.Clear(play_time, 0, play_time.Length);
            Array.Clear(replay, 0, replay.Length);
            Array.Clear(replay_load_key, 0, replay_load_key.Length);

            Array.Clear(rrkey, 0, rrkey.Length);

            Array.Clear(target_save, 0, target_save.Length);
            Array.Clear(bgm_fead_buff, 0, bgm_fead_buff.Length);

            /* プレイヤーの初期化 */
            ResetGameflag2();
            // item_wk takes entries 0 to 500 (501 values) of the reset gameflag2. gameflag2 is
            // then reset again before work.sav is loaded into it, and its first 512 entries are
            // copied to save_data.
            for (int i = 0; i <= 500; i++)
            {
                item_wk[i] = gameflag2[i];
            }
            ResetGameflag2();
            SaveDataGet("work.sav", gameflag2);
            for (int i = 0; i < 512; i++)
            {
                save_data[i] = gameflag2[i];
            }

            // target_save is reloaded here because it was cleared above.
            ResDataGet("target", target_save);

            player[8] = 1;
            // save_data[2] and save_data[3] hold what stageselect_init_save_data wrote to
            // gameflag2[2] and gameflag2[3].
            stage = save_data[2];

            int s = save_data[3];
            gameflag[120] = s;
            ResetGameflag2();
            // Resource names join stage, layer and map number: stage 1 with s = 25 reads
            // "1_1_25_map" here, then "1_2_25_map", "1_i1_25_map" and "1_e1_25_map". A nonzero
            // return counts as failure. Replay mode then goes to scene 1; otherwise stage becomes
            // 50 and scene 4 is chosen. sn = 10 and the early return skip music and bitmap
            // loading.
            if (ResDataGet(stage + "_" + 1 + "_" + s + "_map", map1) != 0)
            {
                if (gameflag[132] == 1)
                {
                    Set_Scene(1);
                }
                else
                {
                    stage = 50;
                    Set_Scene(4);
                }
                sn = 10;
                return;
            }

            /* マップブロック１から使用する情報を取得 */
            for (int i = 0; i <= 20; i++)
            {
                // map1 holds the MapInfo[0] x MapInfo[1] cell grid followed by a header. Header
                // entries 0 to 20 become map_data: slots 0 to 7 hold the edge rules act_keys uses,
                // and slots 9 and 10 the start cell in 32-pixel units.
                map_data[i] = map1[i + MapInfo[0] * MapInfo[1]];
            }

            /* プレイヤーの座標を決定 */
            player[0] = map_data[9] * 32;
            player[1] = map_data[10] * 32;

            // With gameflag[128] set, an item of type 1 is placed at the start position before the
            // map's own items.
            if (gameflag[128] != 0)
            {
                item_set(1, player[0], player[1], 0, s);
            }

            ResetGameflag2();
            ResDataGet(stage + "_" + 2 + "_" + s + "_map", map2);

            /* アイテムを配置 */
            ResetGameflag2();
            ResDataGet(stage + "_" + "i" + 1 + "_" + s + "_map", mapfile);

            // Cell i + j * MapInfo[0] is column i, row j, placed at y = (MapInfo[1] - (j + 1)) *
            // 32, so row 0 is the lowest. If MapInfo[1] were 15, row 0 would land at y 448. Values
            // 0 and 1 place no item, and the cell index is passed to item_set.
            for (int i = 0; i < MapInfo[0]; i++)
            {
                for (int j = 0; j < MapInfo[1]; j++)
                {
                    if (mapfile[(i + j * MapInfo[0])] != 0 && mapfile[(i + j * MapInfo[0])] != 1)
                    {
                        item_set(mapfile[(i + j * MapInfo[0])], i * 32, (MapInfo[1] - (j + 1)) * 32, i + j * MapInfo[0], s);
                    }
                }
            }

            /* エネミーを表示 */
            ResetGameflag2();
            ResDataGet(stage + "_" + "e" + 1 + "_" + s + "_map", mapfile);

            // Enemies use the same layout, but only the value 0 is skipped.
            for (int i = 0; i < MapInfo[0]; i++)
            {
                for (int j = 0; j < MapInfo[1]; j++)
                {
                    if (mapfile[(i + j * MapInfo[0])] != 0)
                    {
                        enm_set(mapfile[(i + j * MapInfo[0])], i * 32, (MapInfo[1] - (j + 1)) * 32);
                    }
                }
            }

            // player[15] and player[16] keep a copy of the start position; act_keys refreshes them
            // when it calls jmp_st without item_up.
            player[14] = 10;
            player[15] = player[0];
            player[16] = player[1];

            player[2] = 0;
            player[19] = 90;

            // In replay mode (gameflag[132] = 1), stage 0 reads its replay data from a resource
            // and other stages from replay_file_load. A failed load returns to scene 1 before
            // music and bitmaps are set up.
            if (gameflag[132] == 1)
            {
                if (stage == 0)
                {
                    ResDataGet("0replay_1", replay);
                }
                else
                {
                    if (replay_file_load() != 0)
                    {
                        Set_Scene(1);
                        return;
                    }
                }
            }
            if (gameflag[70] == 1)
            {
                soundSetVolumeMasterBgm(100);
                // Fresh entry: the BGM is chosen by ten-stage group (1-10, 11-20, up to 41-50).
                if (save_data[3] <= 10 && save_data[3] != 0)
                {
                    soundPlayBgm(1);
                }
                if (save_data[3] <= 20 && save_data[3] > 10)
                {
                    soundPlayBgm(2);
                }
                if (save_data[3] <= 30 && save_data[3] > 20)
                {
                    soundPlayBgm(3);
                }
                if (save_data[3] <= 40 && save_data[3] > 30)
                {
                    soundPlayBgm(4);
                }
                if (save_data[3] <= 50 && save_data[3] > 40)
                {
                    soundPlayBgm(5);
                }
            }
            else if (gameflag[128] != 0)
            {
                soundSetVolumeMasterBgm(100);
            }
            else if (gameflag[71] == 0)
            {
                // When play was not entered from stage select, gameflag[128] is 0 and gameflag[71]
                // is 0, the group track restarts only on stages 1, 11, 21, 31 and 41, followed by
                // bgm_fead(0, 0, 0). Any other stage calls bgm_fead(1, 120, 10) instead.
                int bgm_on = 0;

                if (save_data[3] == 1)
                {
                    soundSetVolumeMasterBgm(100);
                    soundPlayBgm(1);
                    bgm_fead(0, 0, 0);
                    bgm_on = 1;
                }
                if (save_data[3] == 11)
                {
                    soundSetVolumeMasterBgm(100);
                    soundPlayBgm(2);
                    bgm_fead(0, 0, 0);
                    bgm_on = 1;
                }
                if (save_data[3] == 21)
                {
                    soundSetVolumeMasterBgm(100);
                    soundPlayBgm(3);
                    bgm_fead(0, 0, 0);
                    bgm_on = 1;
                }
                if (save_data[3] == 31)
                {
                    soundSetVolumeMasterBgm(100);
                    soundPlayBgm(4);
                    bgm_fead(0, 0, 0);
                    bgm_on = 1;
                }
                if (save_data[3] == 41)
                {
                    soundSetVolumeMasterBgm(100);
                    soundPlayBgm(5);
                    bgm_fead(0, 0, 0);
                    bgm_on = 1;
                }
                if (bgm_on == 0)
                {
                    bgm_fead(1, 120, 10);
                }
            }
            // Both music flags are cleared here, so each affects only this one load.
            gameflag[71] = 0;
            gameflag[70] = 0;

            // With gameflag[127] = 1, the three get2keta parts of gameflag[135] are added to
            // play_time with a carry at 60. For example, 50 plus a part of 15 gives 65, stored as
            // 5 with 1 carried. One subtraction is enough while both addends are below 60. At 999
            // or more in play_time[2], the time is pinned at 999, 59, 59.
            if (gameflag[127] == 1)
            {
                int k = get2keta(gameflag[135], 1);
                play_time[0] += k;
                if (play_time[0] >= 60)
                {
                    play_time[0] -= 60;
                    play_time[1]++;
                }
                k = get2keta(gameflag[135], 100);
                play_time[1] += k;
                if (play_time[1] >= 60)
                {
                    play_time[1] -= 60;
                    play_time[2]++;
                }
                k = get2keta(gameflag[135], 10000);
                play_time[2] += k;
                if (play_time[2] >= 999)
                {
                    play_time[2] = 999;
                    play_time[1] = 59;
                    play_time[0] = 59;
                }

                // When gameflag[40] is 5, gameflag[137] and gameflag[138] keep the smaller of
                // their own value and gameflag[135] or gameflag[136] respectively.
                if (gameflag[40] == 5)
                {
                    if (gameflag[137] > gameflag[135])
                    {
                        gameflag[137] = gameflag[135];
                    }
                    if (gameflag[138] > gameflag[136])
                    {
                        gameflag[138] = gameflag[136];
                    }
                }
            }
            // These bitmaps go to slots 24, 60, 61 and 67, inside the 0 to 99 range that
            // act_relese frees.
            LoadBitmap("/Application/Content/image/sys/pause_window.png", 24, true);
            LoadBitmap("/Application/Content/image/sys/menu.png", 60, true);
            LoadBitmap("/Application/Content/image/title/scl.png", 61, true);
            LoadBitmap("/Application/Content/image/sys/input.png", 67, true);

            // gameflag[128] makes play start in state 6 instead of 0.
            if (gameflag[128] != 0)
            {
                sn = 6;
            }
        }

        /* ゲーム中画面の終了処理 */
        protected static void act_relese()
        {
            // save_file_w runs before config.sav is written from gameflag and before bitmap slots
            // 0 to 99 are freed.
            save_file_w();

            SaveDataSet("config.sav", gameflag);

            for (int i = 0; i < 100; i++)
            {
                ReleaseBitmap(i);
            }
        }

        /* ゲーム内キー入力処理 */
        protected static void act_keys()
        {
            int i, j;
            int scs_flag = -1;

            // The play timer runs only in states 1 and 5: frames go to seconds at 60 and seconds
            // to minutes at 60; the minutes are held at 10.
            if (sn == 1 || sn == 5)
            {
                play_time[0]++;
                if (play_time[0] >= 60)
                {
                    play_time[0] = 0;
                    play_time[1]++;
                    if (play_time[1] >= 60)
                    {
                        play_time[1] = 0;
                        play_time[2]++;
                        if (play_time[2] >= 10)
                        {
                            if (play_time[2] >= 10)
                            {
                                play_time[2] = 10;
                            }
                        }
                    }
                }
            }

            /* とりあえずリプレイに反応を作る */
            if (gameflag[132] == 0)
            {
                // Outside replay mode the input is recorded each frame. In replay mode
                // replay_input_load fills replay_load_key, which every movement check below reads
                // in place of the keys.
                replay_input_save();
            }
            else
            {
                replay_input_load();
            }

            // After 10800 frames replay_time stays at the limit and replay_save_flag is set.
            replay_time++;
            if (replay_time > replay_time_MAX)
            {
                replay_time = replay_time_MAX;
                replay_save_flag = 1;
            }

            for (i = 0; i < 5; i++)
            {
                rrkey[i] = 0;
            }

            // player[17] counts down once per frame and stops at 0.
            player[17]--;
            if (player[17] <= 0)
            {
                player[17] = 0;
            }

            jmp();

            // While item_up returns something other than -1 and player[14] is 10, that value
            // replaces the vertical position. item_up is called a second time to read it.
            if (item_up() != -1 && player[14] == 10)
            {
                player[1] = item_up();
            }

            // i keeps the horizontal position from before this frame's movement, so the change can
            // be measured afterwards.
            i = player[0];

            // State 31 skips all movement. With player[21] at 0 the player moves freely; otherwise
            // the player follows a shot, handled below.
            if (player[2] != 31)
            {
                if (player[21] == 0)
                {
                    // The first frame of a horizontal press from state 0 only switches to state 1
                    // and resets player[10] and player[11]. Movement of 2 pixels per frame starts
                    // on the next frame, in states 1 and 21. player[3] is 1 after the gameflag[2]
                    // key and 0 after the gameflag[3] key.
                    if ((IsPressKey(gameflag[2]) && gameflag[132] == 0) || (replay_load_key[0] == 1 && gameflag[132] == 1))
                    {
                        player[3] = 1;
                        if (player[2] == 0)
                        {
                            player[10] = 0;
                            player[11] = 0;
                            player[2] = 1;
                        }
                        else if (player[2] == 1)
                        {
                            player[0] -= 2;
                        }
                        else if (player[2] == 21)
                        {
                            player[0] -= 2;
                        }

                        player[19] = 270;
                        // A shot 10 pixels beyond that side is searched for. If found, player[22]
                        // stores a direction code: 1 and 3 for the +x and -x sides, 2 for
                        // player[1] - 10, and 4 for player[1] + char_size[1] + 10.
                        scs_flag = p_shot_search(player[0] - 10, player[1] + 16, 2);
                        if (scs_flag != -1)
                        {
                            player[22] = 3;
                        }
                    }
                    else if ((IsPressKey(gameflag[3]) && gameflag[132] == 0) || (replay_load_key[1] == 1 && gameflag[132] == 1))
                    {
                        player[3] = 0;
                        if (player[2] == 0)
                        {
                            player[10] = 0;
                            player[11] = 0;
                            player[2] = 1;
                        }
                        else if (player[2] == 1)
                        {
                            player[0] += 2;
                        }
                        else if (player[2] == 21)
                        {
                            player[0] += 2;
                        }

                        player[19] = 90;
                        scs_flag = p_shot_search(player[0] + char_size[3] + 10, player[1] + 16, 2);
                        if (scs_flag != -1)
                        {
                            player[22] = 1;
                        }
                    }
                    else if (player[2] == 1)
                    {
                        // With neither horizontal key held, state 1 falls back to state 0.
                        player[10] = 0;
                        player[11] = 0;
                        player[2] = 0;
                    }

                    // The vertical keys only search for shots. When one is held, its result
                    // replaces the horizontal one, so a miss here clears player[22] even if a
                    // horizontal shot was found. With no vertical key, player[19] is set from
                    // player[3].
                    if ((IsPressKey(gameflag[0]) && gameflag[132] == 0) || (replay_load_key[2] == 1 && gameflag[132] == 1))
                    {
                        scs_flag = p_shot_search(player[0] + 16, player[1] + char_size[1] + 10, 2);
                        if (scs_flag != -1)
                        {
                            player[22] = 4;
                        }
                    }
                    else if ((IsPressKey(gameflag[1]) && gameflag[132] == 0) || (replay_load_key[3] == 1 && gameflag[132] == 1))
                    {
                        scs_flag = p_shot_search(player[0] + 16, player[1] - 10, 2);
                        if (scs_flag != -1)
                        {
                            player[22] = 2;
                        }
                    }
                    else if (player[3] == 1)
                    {
                        player[19] = 270;
                    }
                    else
                    {
                        player[19] = 90;
                    }
                    if (scs_flag == -1)
                    {
                        player[22] = 0;
                    }
                }
                else
                {
                    // While attached, the player is held in state 21 and follows the shot found in
                    // the stored direction. pshot keeps ten entries per shot with positions
                    // shifted left by 16, so >> 16 gives pixels.
                    player[2] = 21;
                    player[14] = -1;
                    player[13] = 0;

                    player[25] = 1;

                    switch (player[22])
                    {
                        case 1:
                            scs_flag = p_shot_search(player[0] + char_size[3] + 10, player[1] + 16, 2);
                            break;
                        case 2:
                            scs_flag = p_shot_search(player[0] + 16, player[1] - 10, 2);
                            break;
                        case 3:
                            scs_flag = p_shot_search(player[0] - 10, player[1] + 16, 2);
                            break;
                        case 4:
                            scs_flag = p_shot_search(player[0] + 16, player[1] + char_size[1] + 10, 2);
                            break;
                    }

                    if (scs_flag != -1)
                    {
                        player[0] = pshot[1 + scs_flag * 10] >> 16;
                        player[1] = pshot[2 + scs_flag * 10] >> 16;
                    }
                    else
                    {
                        // When the shot is no longer found, the player is released. Directions 1
                        // and 3 start a horizontal push of 5 or -5 in player[29], directions 2 and
                        // 4 set player[14] to -7 or 5, and player[21] is cleared.
                        switch (player[22])
                        {
                            case 1:
                                player[29] = 5;
                                break;
                            case 2:
                                player[10] = 0;
                                player[11] = 0;
                                player[2] = 21;
                                player[14] = -7;
                                player[13] = 0;
                                player[25] = 1;
                                break;
                            case 3:
                                player[29] = -5;
                                break;
                            case 4:
                                player[10] = 0;
                                player[11] = 0;
                                player[2] = 21;
                                player[14] = 5;
                                player[13] = 0;
                                player[25] = 1;
                                break;
                        }

                        player[21] = 0;
                    }
                }

                if (player[28] != 0)
                {
                    // player[28] is a one-frame horizontal offset, applied here and then cleared.
                    player[0] += player[28];
                }

                player[28] = 0;

                // player[29] moves one step toward 0 each frame, so a push of 5 moves 5 + 4 + 3 +
                // 2 + 1 = 15 pixels over five frames.
                if (player[29] > 0)
                {
                    player[0] += player[29];
                    player[29]--;
                }
                else if (player[29] < 0)
                {
                    player[0] += player[29];
                    player[29]++;
                }
            }

            // idou_l or idou_r is called for the net direction of this frame, and player[33] keeps
            // the signed change in x.
            if (i > player[0])
            {
                idou_l();
            }
            else if (i < player[0])
            {
                idou_r();
            }

            player[33] = player[0] - i;

            if (player[2] != 31 && player[21] == 0)
            {
                // The keys in gameflag[4] and gameflag[6] (or replay key 4) call p_shot_set at the
                // player position with direction player[19]. player[20] is set after firing and
                // cleared on any frame without the press, so one shot is set per press.
                // Jump_counts counts these and is held at 999 below.
                if (((IsPushKey(gameflag[4]) || IsPushKey(gameflag[6])) && gameflag[132] == 0) || (replay_load_key[4] == 1 && gameflag[132] == 1))
                {
                    if (player[20] == 0)
                    {
                        Jump_counts++;
                        soundPlaySe(8);
                        p_shot_set(player[0], player[1], 0, player[19], 0);
                        player[20] = 1;
                    }
                }
                else
                {
                    player[20] = 0;
                }

                // The keys in gameflag[5] and gameflag[7], or gameflag[0] when gameflag[133] is 1
                // (or replay key 6), act only outside states 11 and 31 with player[14] at 10.
                // Without item_up, the position is saved to player[15] and player[16]. When jmp_st
                // returns nonzero, state 21 starts with player[14] = 5 and SE 7 plays.
                if ((IsPushKey(gameflag[5]) || IsPushKey(gameflag[7]) || (IsPushKey(gameflag[0]) && gameflag[133] == 1)) && gameflag[132] == 0 || (replay_load_key[6] == 1 && gameflag[132] == 1))
                {
                    if (player[2] != 11 && player[2] != 31 && player[14] == 10)
                    {
                        if (item_up() == -1)
                        {
                            player[15] = player[0];
                            player[16] = player[1];
                        }
                        if (jmp_st() != 0)
                        {
                            player[25] = 1;
                            player[14] = 5;
                            player[13] = 0;
                            player[25] = 0;
                            player[10] = 0;
                            player[11] = 0;
                            player[2] = 21;
                            soundPlaySe(7);
                        }
                    }
                    if ((!(IsPressKey(gameflag[5]) && gameflag[132] == 0) && !(replay_load_key[5] == 1 && gameflag[132] == 1)))
                    {
                        player[25] = 0;
                    }
                }
                // player[25] is cleared on every frame where the gameflag[5] key (or replay key 5)
                // is not held.
                if ((!(IsPressKey(gameflag[5]) && gameflag[132] == 0) && !(replay_load_key[5] == 1 && gameflag[132] == 1)))
                {
                    player[25] = 0;
                }
            }

            if (Jump_counts > 999)
            {
                Jump_counts = 999;
            }

            // The key in gameflag[10] switches to state 4 and resets demo_act. It is read
            // directly, so it also works in replay mode.
            if (IsPushKey(gameflag[10]))
            {
                sn = 4;
                demo_act[0] = 0;
                demo_act[1] = 0;
            }

            // x is clamped to the screen. At an edge, a map_data pair decides the outcome: 1 calls
            // wait_scl with a direction code (0 high-y edge, 1 y <= 0, 2 x < 0, 3 right edge) and
            // the paired value, 2 calls end_scl with it, and anything else just stops the player.
            // Side exits need player[1] <= 460, and save_data[9] = 1 disables every exit.
            if (player[0] < 0)
            {
                player[0] = 0;
                if (save_data[9] != 1 && player[1] <= 460)
                {
                    if (map_data[4] == 1)
                    {
                        wait_scl(2, map_data[5]);
                    }
                    else if (map_data[4] == 2)
                    {
                        end_scl(map_data[5]);
                    }
                }
            }

            // The right edge uses map_data[6] and map_data[7].
            if (player[0] > DISPLY_WIDTH - char_size[0])
            {
                player[0] = DISPLY_WIDTH - char_size[0];
                if (save_data[9] != 1 && player[1] <= 460)
                {
                    if (map_data[6] == 1)
                    {
                        wait_scl(3, map_data[7]);
                    }
                    else if (map_data[6] == 2)
                    {
                        end_scl(map_data[7]);
                    }
                }
            }

            // The y <= 0 edge is tested without clamping and uses map_data[2] and map_data[3].
            if (player[1] <= 0 && save_data[9] != 1)
            {

                if (map_data[2] == 1)
                {
                    wait_scl(1, map_data[3]);
                }
                else if (map_data[2] == 2)
                {
                    end_scl(map_data[3]);
                }
            }

            // The high-y edge is reached at MapInfo[3] minus the character height and uses
            // map_data[0] and map_data[1].
            if (player[1] >= MapInfo[3] - char_size[1])
            {
                if (save_data[9] == 1)
                {
                    return;
                }
                if (map_data[0] == 1)
                {
                    wait_scl(0, map_data[1]);
                }
                else if (map_data[0] == 2)
                {
                    end_scl(map_data[1]);
                }
            }
        }

        /// <summary>
        /// Sets player[12] from the state in player[2]: 10 for states 0, 1, 31, 33 and 61, 5 for
        /// states 2 and 21, and 2 for state 11. Any other state leaves player[12] unchanged.
        /// </summary>
        protected static void fram_set()
        {
            if (player[2] == 0)
            {
                player[12] = 10;
            }
            if (player[2] == 1)
            {
                player[12] = 10;
            }
            if (player[2] == 2)
            {
                player[12] = 5;
            }
            if (player[2] == 11)
            {
                player[12] = 2;
            }
            if (player[2] == 21)
            {
                player[12] = 5;
            }
            if (player[2] == 31)
            {
                player[12] = 10;
            }
            if (player[2] == 33)
            {
                player[12] = 10;
            }
            if (player[2] == 61)
            {
                player[12] = 10;
            }
        }
    }
}
