/*
 * Moves, draws and collides the game's items, enemies and enemy shots, all held as flat int arrays
 * of fixed-stride records: item and enemy records use strides item_data[2] and enm_data[2], and
 * shot records (mgc_e, pshot) use a stride of 10. World y grows upward, so a tile row is
 * MapInfo[1] minus y/32, and the screen y is taken from MapInfo[3] (or DISPLY_HEIGHT for shots)
 * minus y. Tiles 100–119, 200–219 and 600–619 serve as ground. Items of the carrier kinds (group 3
 * or 10 with the listed sub-kinds, group 8, and group 2 for the item_up checks) act as platforms
 * through map1_item_j and the item_up functions. enm_disp runs the per-frame enemy pass and calls
 * e_move, and e_shot_disp moves shots placed by e_shot_set.
 */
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
		/// <summary>
		/// One gravity step for item i. Field +1 is x and +2 is y. Field +4 is vertical speed,
		/// where 10 means resting. Field +5 is a tick counter that wraps every 10 calls.
		/// </summary>
		protected static void item_jmp(int i)
		{
			test[1] = 0;
			var cnt = (item[i*item_data[2]+1] + 5)/32;
			var cnt2 = (item[i*item_data[2]+1] + 27)/32;
			// Row of the tile under the item's feet (y+28). cnt and cnt2 probe its left (x+5) and
			// right (x+27) edges.
			var cnt3 = MapInfo[1]-(item[i*item_data[2]+2] + 28)/32;
			item[i*item_data[2]+5]++;
			if(item[i*item_data[2]+5]>=10)
			{
				item[i*item_data[2]+5]=0;
			}
			if(item[i*item_data[2]+4]==10)
			{
				if(map1[cnt+cnt3*MapInfo[0]]>=100 && map1[cnt+cnt3*MapInfo[0]]<=299
				|| map1[cnt2+cnt3*MapInfo[0]]>=100 && map1[cnt2+cnt3*MapInfo[0]]<=299
				|| (map1[cnt+cnt3*MapInfo[0]]>=600 && map1[cnt+cnt3*MapInfo[0]]<=619
				|| map1[cnt2+cnt3*MapInfo[0]]>=600 && map1[cnt2+cnt3*MapInfo[0]]<=619))
				{
					// A resting item on ground stays put only while y sits exactly on a tile
					// boundary. Otherwise it falls through to the platform check.
					if(item[i*item_data[2]+2]%32==0)
					{
						return;
					}
				}
				// Resting on another item or on the player: it follows that surface's top each
				// frame. If there is no such surface, the item starts to fall at speed -1.
				if(item_up_Isitem(i)!=-1)
				{
					item[i*item_data[2]+2]=item_up_Isitem(i);
					item[i*item_data[2]+4]=10;
					return;
				}else{
					item[i*item_data[2]+4]=-1;
					item[i*item_data[2]+5] = 0;
				}
			}
			// Every 10th tick the speed drops by 3. Results in -1..2 snap to -1, and the speed
			// floors at -4, so falling never exceeds ymove 64.
			if(item[i*item_data[2]+5]==0)
			{
				item[i*item_data[2]+4]=item[i*item_data[2]+4]-3;
				if(item[i*item_data[2]+4]<=2 && item[i*item_data[2]+4]>-2)
				{
					item[i*item_data[2]+4]=-1;
				}
				if(item[i*item_data[2]+4]<-4)
				{
					item[i*item_data[2]+4]=-4;
				}
			}
			// When x is outside 0..MapInfo[2]-32, the speed is zeroed, which gives ymove 0 and
			// stops vertical motion this tick.
			if(item[i*item_data[2]+1]<0 || item[i*item_data[2]+1]>MapInfo[2]-32)
			{
				item[i*item_data[2]+4]=0;
			}
			// Cube of the negated speed, divided by 20 below. Speed -4 gives 64/20 = 3 px down,
			// while speed -1 gives 1/20 = 0, so no movement.
			int ymove = (-item[i*item_data[2]+4])*(-item[i*item_data[2]+4])*(-item[i*item_data[2]+4]);
			int cnt1 = (item[i*item_data[2]+1] + 16)/32;
			var cnt4 = (item[i*item_data[2]+1] + 16)/32;
			// cnt5 is taken from y before the move, so landing snaps to the row the item was over
			// at the start of the step.
			var cnt5 = MapInfo[1]-(item[i*item_data[2]+2] + 28)/32;
			item[i*item_data[2]+2] = item[i*item_data[2]+2] - ymove/20;
			// Above the map top, the step ends before any tile lookup.
			if(item[i*item_data[2]+2] > MapInfo[3]){
				return;
			}
			if(item[i*item_data[2]+4]<=0)
			{
				if(map1[cnt1+cnt5*MapInfo[0]]>=100 && map1[cnt1+cnt5*MapInfo[0]]<=299
				|| map1[cnt4+cnt5*MapInfo[0]]>=100 && map1[cnt4+cnt5*MapInfo[0]]<=299
				|| (map1[cnt1+cnt5*MapInfo[0]]>=600 && map1[cnt1+cnt5*MapInfo[0]]<=619
				|| map1[cnt4+cnt5*MapInfo[0]]>=600 && map1[cnt4+cnt5*MapInfo[0]]<=619))
				{
					// Snap to the top of row cnt5. With MapInfo[1]=15 and cnt5=13, y becomes 64.
					item[i*item_data[2]+2] =(MapInfo[1]-cnt5)*32;
					item[i*item_data[2]+4]=10;
				}else{
					if(item_up_Isitem(i)!=-1)
					{
						item[i*item_data[2]+2]=item_up_Isitem(i);
						item[i*item_data[2]+4]=10;
						return;
					}
				}
			} else if (map1[cnt1+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]>=100
					&& map1[cnt1+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]<=119
			        || map1[cnt1+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]>=200
					&& map1[cnt1+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]<=219
					|| map1[cnt4+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]>=100
					&& map1[cnt4+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]<=119
					|| map1[cnt4+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]>=200
					&& map1[cnt4+(MapInfo[1]-(item[i*item_data[2]+2]+32+32+16)/32)*MapInfo[0]]<=219
			        )
			{
				item[i*item_data[2]+4]=-1;
			}
			// An item that falls below y -14 is deactivated.
			if(item[i*item_data[2]+2]<=-14)
			{
				item[i*item_data[2]]=0;
			}
		}
		/// <summary>
		/// Draws a link line for each active item of groups 2–6 whose field +7 holds a non-negative
		/// index of another item. Endpoints are the two item centres, in 16.16 fixed point,
		/// converted to screen space with the flipped y.
		/// </summary>
		protected static void item_line()
		{
			var i=0;
			var j=0;
			var muki=0;
			// Half the item size, used to offset both endpoints to the sprite centre.
			var tx=item_data[0]/2;
			j=0;
			while(j<item_data[1])
			{
				if(item[j*item_data[2]]==1)
				{
					i=item[3+j*item_data[2]]/100;
					switch(i)
					{
						case 2:case 3:case 4:case 5:case 6:
							if(item[7+j*item_data[2]]>=0)
							{
								muki=item[7+j*item_data[2]];
								var lx1 = ((item[1+j*item_data[2]]+tx-d_x)<<16);
								var ly1 = (((-item[2+j*item_data[2]]+MapInfo[3]-item_data[0]-d_y+tx-1))<<16);
								var lx2 = ((item[1+muki*item_data[2]]+tx-d_x)<<16);
								var ly2 = (((-item[2+muki*item_data[2]]+MapInfo[3]-item_data[0]-d_y+tx-1))<<16);
								drawGRPline(70,lx1,ly1,lx2,ly2);
							}
						break;
					}
				}
				j++;
			}
		}
		/// <summary>
		/// Returns the y at which item item_index should rest on a carrier item or on the player,
		/// or -1. The first carrier in index order that overlaps wins. The item never matches
		/// itself, because y+27 &lt; y+10 is false.
		/// </summary>
		protected static int item_up_Isitem(int item_index)
		{
			int i,tmp1,group;
			var lx = item[1+item_index*item_data[2]];
			var ly = item[2+item_index*item_data[2]];
			for(i=0;i<item_data[1];i++)
			{
				if(item[i*item_data[2]]==1)
				{
					tmp1=item[3+i*item_data[2]]%100;
					group=item[3+i*item_data[2]]/100;
					if(group==2 &&tmp1>=1 &&tmp1<=4
					||group==3 &&tmp1>=1 &&tmp1<=4
					||group==8
					||group==10 && tmp1==7)
					{
						// The horizontal overlap is inset by 5 px on each side. Vertically, the
						// carrier's top must lie within about 10 px of the item's bottom.
						if(
							item[1+i*item_data[2]]<lx+item_data[0]-5
							&&
							lx+5<item[1+i*item_data[2]]+item_data[0]
							&&
							item[2+i*item_data[2]]+27<ly+10
							&&
							ly-1<item[2+i*item_data[2]]+item_data[0]
						)
						{
							// The top of the carrier is its y plus 32.
							return (item[2+i*item_data[2]]+32);

						}
					}
				}
			}

			// Falls back to the player's body box (x+10..x+22), so items can land on the player's
			// head.
			if(
				player[0]+10<lx+item_data[0]
				&&
				lx<player[0]+22
				&&
				player[1]+27<ly+10
				&&
				ly-1<player[1]+32
			)
			{
				return player[1]+32;
			}
			return -1;
		}
		/// <summary>
		/// Returns the y the player should stand on, namely the top of a carrier item or of a
		/// player shot, or -1. Group 2 items count here, unlike in map1_item_j.
		/// </summary>
		protected static int item_up()
		{
			int i,group,tmp1;
			for(i=0;i<item_data[1];i++)
			{
				if(item[i*item_data[2]]==1)
				{
					tmp1=item[3+i*item_data[2]]%100;
					group=item[3+i*item_data[2]]/100;
					if(group==2 &&tmp1>=1 &&tmp1<=4
					||group==3 &&tmp1>=1 &&tmp1<=4
					||group==8
					||group==10 && tmp1==7)
					{
						// Matches when the player's feet (y) are between item.y+18 and item.y+32
						// and the body columns x+10..x+22 overlap the item.
						if(
							item[1+i*item_data[2]]<player[0]+22
							&&
							player[0]+10<item[1+i*item_data[2]]+32
							&&
							item[2+i*item_data[2]]+27<player[1]+10
							&&
							player[1]-1<item[2+i*item_data[2]]+32
						)
						{
							return (item[2+i*item_data[2]]+32);

						}
					}
				}
			}
			// Scans the 50 player-shot slots. Their positions at +1 and +2 are 16.16 fixed point,
			// so they are shifted right by 16.
			for(i=0;i<50;i++)
			{
				if(pshot[i*10]==1)
				{
					// The shot is ignored as a platform when either body column at shot y+63 holds
					// a tile in 100–220.
					if(map1_item_j(player[0]+10,((pshot[2+i*10])>>16) + 63)<100 || map1_item_j(player[0]+10,((pshot[2+i*10])>>16) + 63)>220)
					{
						if(map1_item_j(player[0]+22,((pshot[2+i*10])>>16) + 63)<100 || map1_item_j(player[0]+22,((pshot[2+i*10])>>16) + 63)>220)
						{
							// Only shots whose field +7 equals 1 can be stood on.
							tmp1 = pshot[7+i*10];
							if(tmp1==1 &&
								pshot[1+i*10]>>16<player[0]+22
								&&
								player[0]+10<(pshot[1+i*10]>>16)+32
								&&
								(pshot[2+i*10]>>16)+27<player[1]+10
								&&
								player[1]-1<(pshot[2+i*10]>>16)+32
							)
							{
								return ((pshot[2+i*10]>>16)+32);

							}
						}
					}
				}
			}
			return -1;
		}
		/// <summary>
		/// Head check against carriers, without group 2. It returns the y that puts the player
		/// directly below the item. An item at y 100 gives 68.
		/// </summary>
		protected static int item_up2()
		{
			int i,group,tmp1;
			for(i=0;i<item_data[1];i++)
			{
				if(item[i*item_data[2]]==1)
				{
					tmp1=item[3+i*item_data[2]]%100;
					group=item[3+i*item_data[2]]/100;
					if(group==3 &&tmp1>=1 &&tmp1<=4
					||group==8
					||group==10 && tmp1==7)
					{
						// Matches when the item's bottom is below the player's top (y+33) and the
						// player's y+20 is below the item's top.
						if(
							item[1+i*item_data[2]]<player[0]+22
							&&
							player[0]+10<item[1+i*item_data[2]]+32
							&&
							item[2+i*item_data[2]]<player[1]+33
							&&
							player[1]+20<item[2+i*item_data[2]]+32
						)
						{
							return (item[2+i*item_data[2]]-32);

						}
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns 1 when the player, with player[14] equal to 10, overlaps an active item whose
		/// field +7 is 0 and whose type is 100–220. Otherwise it returns 0.
		/// </summary>
		protected static int item_event()
		{
			int i,j,hit;
			j=0;
			for(i=0;i<item_data[1];i++)
			{
				if(item[i*item_data[2]]==1)
				{
					hit=0;
					if(item[1+i*item_data[2]]<player[0]+22
						&&
						player[0]+10<item[1+i*item_data[2]]+32
						&&
						item[2+i*item_data[2]]<player[1]+32
						&&
						player[1]+5<item[2+i*item_data[2]]+32
						&&
						player[14]==10
					)
					{
						// player[18] is cleared for every overlapping item, including ones skipped
						// because field +7 is not 0.
						hit=1;
						player[18]=0;
					}
					if(hit==1 && item[i*item_data[2]+7]==0)
					{
						// An overlapping item outside that type range ends the scan with 0, so
						// items after it are not checked.
						if(item[i*10+3]<100 || item[i*10+3]>220){
							break;
						}
						j=1;
						break;
					}
				}
			}
			return j;
		}
		/// <summary>
		/// Puts an enemy into the first free slot (flag 0). If every slot is taken, the call does
		/// nothing.
		/// </summary>
		protected static void enm_set(int type,int x,int y)
		{
			int i,j;
			j=0;
			while(j<enm_data[1])
			{
				if(enemy[j*enm_data[2]]==0)
				{
					int s=0;
					while(s<enm_data[2])
					{
						// Clears the whole record before filling it. The explicit writes below
						// reach index 29, so they rely on enm_data[2] being at least 30.
						enemy[s+j*enm_data[2]]=0;s++;
					}
					enemy[j*enm_data[2]]=1;
					enemy[1+j*enm_data[2]]=x;
					enemy[2+j*enm_data[2]]=y;
					// The type packs the group (type/100) and the sprite row
					// (type%100).
					i=type/100;
					var row = type%100;
					enemy[3+j*enm_data[2]]=i;
					enemy[4+j*enm_data[2]]=row;
					// Field +5 starts at 1. e_move does nothing once it is 0 or less, and enm_disp
					// frees the slot when +6 counts down to 0 with +5 at 0 or less.
					enemy[5+j*enm_data[2]]=1;
					enemy[6+j*enm_data[2]]=0;
					enemy[7+j*enm_data[2]]=0;
					enemy[8+j*enm_data[2]]=0;
					enemy[9+j*enm_data[2]]=0;
					enemy[10+j*enm_data[2]]=0;
					enemy[11+j*enm_data[2]]=type;
					enemy[12+j*enm_data[2]]=0;
					enemy[13+j*enm_data[2]]=0;
					// Fields +14 and +15 keep a copy of the spawn position.
					enemy[14+j*enm_data[2]]=x;
					enemy[15+j*enm_data[2]]=y;
					enemy[16+j*enm_data[2]]=0;
					enemy[17+j*enm_data[2]]=0;
					enemy[18+j*enm_data[2]]=1;
					enemy[19+j*enm_data[2]]=0;
					enemy[20+j*enm_data[2]]=0;
					enemy[21+j*enm_data[2]]=0;
					enemy[22+j*enm_data[2]]=0;
					enemy[23+j*enm_data[2]]=0;
					enemy[24+j*enm_data[2]]=0;
					enemy[25+j*enm_data[2]]=0;
					enemy[26+j*enm_data[2]]=0;
					enemy[27+j*enm_data[2]]=0;
					enemy[28+j*enm_data[2]]=0;
					enemy[29+j*enm_data[2]]=0;
					// Group 4 enemies leave without counting toward all_snack_count. Every other
					// group adds one.
					if(i == 4){
						break;
					}
					all_snack_count++;
					return;
				}
				j++;
			}
		}
		/// <summary>
		/// Same as enm_set, except that field +9 (the facing used by drawing and knockback) comes
		/// from muki, field +18 stays 0, and all_snack_count is not changed.
		/// </summary>
		protected static void enm_set2(int type,int x,int y,int muki)
		{
			int i,j;
			j=0;
			while(j<enm_data[1])
			{
				if(enemy[j*enm_data[2]]==0)
				{
					int s=0;
					while(s<enm_data[2])
					{
						enemy[s+j*enm_data[2]]=0;s++;
					}
					enemy[j*enm_data[2]]=1;
					enemy[1+j*enm_data[2]]=x;
					enemy[2+j*enm_data[2]]=y;
					i=type/100;
					var row = type%100;
					enemy[3+j*enm_data[2]]=i;
					enemy[4+j*enm_data[2]]=row;
					enemy[5+j*enm_data[2]]=1;
					enemy[6+j*enm_data[2]]=0;
					enemy[7+j*enm_data[2]]=0;
					enemy[8+j*enm_data[2]]=0;
					enemy[9+j*enm_data[2]]=muki;
					enemy[10+j*enm_data[2]]=0;
					enemy[11+j*enm_data[2]]=type;
					enemy[12+j*enm_data[2]]=0;
					enemy[13+j*enm_data[2]]=0;
					enemy[14+j*enm_data[2]]=x;
					enemy[15+j*enm_data[2]]=y;
					enemy[16+j*enm_data[2]]=0;
					enemy[17+j*enm_data[2]]=0;
					enemy[18+j*enm_data[2]]=0;
					enemy[19+j*enm_data[2]]=0;
					enemy[20+j*enm_data[2]]=0;
					enemy[21+j*enm_data[2]]=0;
					enemy[22+j*enm_data[2]]=0;
					enemy[23+j*enm_data[2]]=0;
					enemy[24+j*enm_data[2]]=0;
					enemy[25+j*enm_data[2]]=0;
					enemy[26+j*enm_data[2]]=0;
					enemy[27+j*enm_data[2]]=0;
					enemy[28+j*enm_data[2]]=0;
					enemy[29+j*enm_data[2]]=0;
					return;
				}
				j++;
			}
		}
		/// <summary>
		/// Returns 1 for every type.
		/// </summary>
		protected static int e_hp(int type)
		{
			int a;
				a=1;
			return a;
		}
		/// <summary>
		/// Per-frame pass over all enemy slots: blink timer, drawing, movement, player contact,
		/// knockback and the removal countdown.
		/// </summary>
		protected static void enm_disp()
		{
			int j,size,cnt,cnt3,cnt4,cnt5;
			var ex = 0;
			var ey = 0;
			cnt5 = 0;
			cnt3 = 0;
			cnt4 = 0;
			cnt = 32;
			size = 0;
			for(j=0;j<enm_data[1];j++)
			{
				if(enemy[j*enm_data[2]]==1)
				{
					if(enemy[3+j*enm_data[2]] != 4)
					{
						// cnt5 marks that at least one active enemy is not group 4. If none is
						// found, the pass sets sn to 2 and clears demo_act[0].
						cnt5 = 1;
					}
					// Field +16 is a blink timer. On its odd values, when sn is 1, the sprite is
					// skipped.
					if(enemy[16+j*enm_data[2]]>0)
					{
						enemy[16+j*enm_data[2]]--;
					}
					if(enemy[3+j*enm_data[2]]==1)
					{
						size = 32;
					}
					if(enemy[3+j*enm_data[2]]==2)
					{
						size = 32;
					}
					if(enemy[3+j*enm_data[2]]==3)
					{
						size = 32;
					}
					if(enemy[3+j*enm_data[2]]==4)
					{
						size = 32;
					}
					if(enemy[3+j*enm_data[2]]==5)
					{
						size = 32;
					}
					if(enemy[3+j*enm_data[2]]==6)
					{
						size = 32;
					}
					cnt3 = 5;
					cnt4 = 10;

					ex = enemy[1+j*enm_data[2]];
					ey = -enemy[2+j*enm_data[2]]+MapInfo[3];
					// Drawn only within the view plus one sprite size of margin, unless
					// bak_alldrow is 1.
					if(d_x-size<=ex
					&& d_y-size<=ey
					&& d_x+DISPLY_WIDTH+size>=ex
					&& d_y+DISPLY_HEIGHT+size>=ey
					||bak_alldrow==1)
					{

						// While the +6 countdown runs, the sprite comes from image 39+group,
						// column 8 (shifted by facing), row +4 plus +10.
						if(enemy[6+j*enm_data[2]]>0)
						{
						if(enemy[16+j*enm_data[2]]%2==0||sn!=1)
						BltRect(39+enemy[3+j*enm_data[2]],enemy[1+j*enm_data[2]]-d_x,-enemy[2+j*enm_data[2]]+MapInfo[3]-size-d_y,
							size*8+enemy[9+j*enm_data[2]]*size,size*(enemy[4+j*enm_data[2]]+enemy[10+j*enm_data[2]]),size,size);
						}else{
						if(enemy[16+j*enm_data[2]]%2==0||sn!=1)
						{
							// Group 4 enemies are only drawn when snack_count is 1.
							if(enemy[3+j*enm_data[2]]==4)
							{
								if(snack_count == 1)
								BltRect(40,enemy[1+j*enm_data[2]]-d_x,-enemy[2+j*enm_data[2]]+MapInfo[3]-size-d_y,
									size*enemy[8+j*enm_data[2]]+enemy[9+j*enm_data[2]]*(size*4)+(enemy[3+j*enm_data[2]]-1)*(4*32),size*(enemy[4+j*enm_data[2]]+enemy[10+j*enm_data[2]]),size,size);
							}else{
							// Source x is frame (+8) plus facing (+9) times 4 frames plus
							// (group-1)*128. With group 2, frame 1 and facing 1, that is
							// 32+128+128 = 288.
							BltRect(40,enemy[1+j*enm_data[2]]-d_x,-enemy[2+j*enm_data[2]]+MapInfo[3]-size-d_y,
								size*enemy[8+j*enm_data[2]]+enemy[9+j*enm_data[2]]*(size*4)+(enemy[3+j*enm_data[2]]-1)*(4*32),size*(enemy[4+j*enm_data[2]]+enemy[10+j*enm_data[2]]),size,size);
							}
						}
						}
					}
					// Movement runs in a wider window than drawing: half a screen plus 64 px to
					// the left and top, and 64 px to the right and bottom.
					if(d_x-DISPLY_WIDTH/2-64 <= ex
						&& d_y-DISPLY_HEIGHT/2-64 <= ey
						&& d_x+DISPLY_WIDTH+64 >= ex
						&& d_y+DISPLY_HEIGHT+64 >= ey)
					{
						e_move(j);
					}

					// Contact box: the enemy inset by 5 px on each side and from y+10 to
					// y+size-20, tested against the player's char_size[2]..char_size[3] columns.
					// Contact is ignored while player[17] is non-zero, during the enemy's +6
					// countdown, or when gameflag[128] is set.
					if(enemy[1+j*enm_data[2]]+cnt3<player[0]+char_size[3]
						&&
						player[0]+char_size[2]<enemy[1+j*enm_data[2]]+size-cnt3
						&&
						enemy[2+j*enm_data[2]]+cnt4<player[1]+cnt
						&&
						player[1]+5<enemy[2+j*enm_data[2]]+size-cnt4-10
						&&
						player[17]==0 && enemy[6+j*enm_data[2]]==0 && gameflag[128] == 0)
					{
						// A touched enemy is removed, with sound 2 and p_shot_f2_set at its
						// position. player[32] gets 0–2 from rand.Next()%3. Group 4 only reacts
						// when snack_count is 1, and it also sets player[24] and secretitemget.
						if(enemy[3+j*enm_data[2]]==4)
						{
							if(snack_count == 1){
								enemy[j*enm_data[2]]=0;
								soundPlaySe(2);
								p_shot_f2_set(enemy[1+j*enm_data[2]],enemy[2+j*enm_data[2]],0);
								player[24] = 180;
								player[31] = 70;
								player[32] = rand.Next()%3;
								secretitemget = 1;
							}
						}else{
							enemy[j*enm_data[2]]=0;
							soundPlaySe(2);
							p_shot_f2_set(enemy[1+j*enm_data[2]],enemy[2+j*enm_data[2]],0);
							player[31] = 70;
							player[32] = rand.Next()%3;

						}
					}
					// Knockback: +7 is decremented first and then squared, so a value of 3 moves 4
					// px. Facing 0 pushes left and any other facing pushes right.
					if(enemy[7+j*enm_data[2]]>0)
					{
						enemy[7+j*enm_data[2]]--;
						if(enemy[9+j*enm_data[2]]==0)
						{
							// The push is made only when the tile just beside the enemy (4 px out,
							// at y+2) is outside 100–119 and 200–219.
							if(map1_item_j(enemy[1+j*enm_data[2]]-4,enemy[2+j*enm_data[2]]+2)<100
							|| map1_item_j(enemy[1+j*enm_data[2]]-4,enemy[2+j*enm_data[2]]+2)>119)
							{
								if( map1_item_j(enemy[1+j*enm_data[2]]-4,enemy[2+j*enm_data[2]]+2)<200
								|| map1_item_j(enemy[1+j*enm_data[2]]-4,enemy[2+j*enm_data[2]]+2)>219)
								{
									enemy[1+j*enm_data[2]]= enemy[1+j*enm_data[2]]-enemy[7+j*enm_data[2]]*enemy[7+j*enm_data[2]];
								}
							}
						}else{
							if(map1_item_j(enemy[1+j*enm_data[2]]+size+4,enemy[2+j*enm_data[2]]+2)<100
							|| map1_item_j(enemy[1+j*enm_data[2]]+size+4,enemy[2+j*enm_data[2]]+2)>119)
							{
								if( map1_item_j(enemy[1+j*enm_data[2]]+size+4,enemy[2+j*enm_data[2]]+2)<200
								|| map1_item_j(enemy[1+j*enm_data[2]]+size+4,enemy[2+j*enm_data[2]]+2)>219 )
								{
									enemy[1+j*enm_data[2]]= enemy[1+j*enm_data[2]]+enemy[7+j*enm_data[2]]*enemy[7+j*enm_data[2]];
								}
							}
						}
					}
					if(enemy[6+j*enm_data[2]]>0){
						enemy[6+j*enm_data[2]]--;
						// When the +6 countdown ends with +5 at 0 or less, the slot is freed.
						// Groups 4 and up play sound 18.
						if(enemy[6+j*enm_data[2]]==0 && enemy[5+j*enm_data[2]]<=0){
							if(enemy[3+j*enm_data[2]] >= 4){
								se_wav(18);
							}
							enemy[j*enm_data[2]]=0;
						}
					}
				}
			}
			if(cnt5 !=0 ){
			}else{
				sn=2;
				demo_act[0]=0;
			}
		}
		/// <summary>
		/// Animation step. Skipped during the +6 countdown or when +5 is 0 or less. It resets
		/// facing to 0 and clears +14.
		/// </summary>
		protected static void e_move(int i)
		{
			if(enemy[6+i*enm_data[2]]>0)return;
			if(enemy[5+i*enm_data[2]]<=0)return;
			enemy[9+i*enm_data[2]]=0;
			enemy[20+i*enm_data[2]]++;
			// Field +20 counts ticks. Every 10 ticks the frame +8 advances through 0–3, so a full
			// cycle takes 40 calls.
			if(enemy[20+i*enm_data[2]]>=10)
			{
				enemy[20+i*enm_data[2]]=0;
				enemy[8+i*enm_data[2]]++;
				if(enemy[8+i*enm_data[2]]>=4)
				{
					enemy[8+i*enm_data[2]]=0;
				}
			}
			enemy[14+i*enm_data[2]]=0;
		}
		protected static void boss_dead(int x,int y)
		{
		}
		/// <summary>
		/// Places an enemy shot in the first free of 20 slots. If none is free, the shot is
		/// dropped.
		/// </summary>
		protected static void e_shot_set(int type,int i,int x,int y)
		{
			int j,muki;
			j=0;
			while(j<20)
			{
				if(mgc_e[j*10]==0)
				{
					int s=0;
					while(s<=9)
					{
						mgc_e[j*10+s]=0;s++;
					}
					// Only type 1061 gets a position and velocity. Any other type marks the slot
					// active with every other field zero.
					if(type==1061){
						int dx= 11+player[0]-x;
						int dy= 11+player[1]-y;
						muki=funcTan2(dx,dy);
						// The velocity uses the fixed angle 90, scaled by 4, and is added each
						// frame in 16.16 units.
						muki = 90;
						mgc_e[j*10+1]=x<<16;
						mgc_e[j*10+2]=y<<16;
						mgc_e[j*10+3]=0;
						mgc_e[j*10+4]=funcSin(muki)*4;
						mgc_e[j*10+5]=funcCos(muki)*4;
						mgc_e[j*10+6]=6;
						mgc_e[j*10+7]=2;
						mgc_e[j*10+9]=type;
					}
					mgc_e[j*10]=1;
					return;
				}
				j++;
			}
		}
		/// <summary>
		/// Per-frame pass over the 20 enemy-shot slots: draw, move, hit the player and cull.
		/// </summary>
		protected static void e_shot_disp()
		{
			int j;
			var cnt = 22;
			var cnt2 = 0;
			for(j=0;j<20;j++)
			{
				if(mgc_e[j*10]==1)
				{
					// Only type 1061 shots (the type e_shot_set creates) are drawn and moved. For
					// any other type cnt2 stays 0, which gives a zero-width hitbox, unless an
					// earlier shot in the same frame set it.
					if(mgc_e[j*10+9]==1061)
					{
						cnt2 = 32;
						BltRect(50,(mgc_e[j*10+1]>>16)-d_x,-(mgc_e[j*10+2]>>16)+DISPLY_HEIGHT-32-d_y,
									mgc_e[j*10+3]*32,0,32,32);
						mgc_e[j*10+1]=mgc_e[j*10+1]+mgc_e[j*10+4];
						mgc_e[j*10+2]=mgc_e[j*10+2]+mgc_e[j*10+5];
						mgc_e[j*10+3]++;
						if(mgc_e[j*10+3]>=4)
						{
							mgc_e[j*10+3]=0;
						}
					}
					// A hit needs player[17] to be 0. The hit sets player[17] to 120, which also
					// blocks enemy contact in enm_disp until it is 0 again, takes one from
					// player[8] and plays sound 1. The shot keeps flying after a hit.
					if(mgc_e[1+j*10]>>16<player[0]+22
						&&
						player[0]+10<(mgc_e[1+j*10]>>16)+cnt2
						&&
						mgc_e[2+j*10]>>16<player[1]+cnt
						&&
						player[1]+5<(mgc_e[2+j*10]>>16)+cnt2
						&&
						player[17]==0
					)
					{
						player[10]=0;
						player[11]=0;
						player[12]=4;
						player[13]=0;
						player[2]=31;
						player[17]=120;
						player[8]=player[8]-1;
						se_wav(1);
					}
					// Shots are freed once their x leaves the range 1..DISPLY_WIDTH-1 or their y
					// leaves -99..DISPLY_HEIGHT-1, with both compared after the 16.16 shift.
					if(mgc_e[j*10+1]>>16>=DISPLY_WIDTH
					||mgc_e[j*10+1]>>16<=0
					||mgc_e[j*10+2]>>16<=-100
					||mgc_e[j*10+2]>>16>=DISPLY_HEIGHT)
					{
						mgc_e[j*10]=0;
					}
				}
			}
		}
		/// <summary>
		/// Enemy jump and fall step on the enemy record, with the map's size taken from MapInfo as
		/// in the item code.
		/// </summary>
		protected static void enmjmp(int i)
		{
			// Fields used: +12 is a tick counter and +13 is vertical speed, where 10 means
			// resting.
			int j;
			int j1;
			int cnt,cnt1,cnt2,cnt3;
			// j1 is the probe offset from x: 24 for group 2 and 16 otherwise.
			if(enemy[3+i*enm_data[2]]==1)j1=16;else if(enemy[3+i*enm_data[2]]==2)j1=24;else j1=16;
			// A resting enemy starts to fall (speed 0, counter reset) only when the tile under
			// x+j1 at its feet is not ground. Otherwise the step ends here.
			if(enemy[13+i*enm_data[2]]==10)
			{
				cnt = (enemy[1+i*enm_data[2]]+32)/32;
				cnt1 = (enemy[1+i*enm_data[2]]+j1)/32;
				cnt2 = (enemy[1+i*enm_data[2]]+j1)/32;
				cnt3 = MapInfo[1]-(enemy[2+i*enm_data[2]]+28)/32;
				if(map1[cnt1+cnt3*MapInfo[0]]<100 || map1[cnt1+cnt3*MapInfo[0]]>119)
				{
					if(map1[cnt2+cnt3*MapInfo[0]]<100 || map1[cnt2+cnt3*MapInfo[0]]>119)
					{
						if(map1[cnt1+cnt3*MapInfo[0]]<200 || map1[cnt1+cnt3*MapInfo[0]]>219)
						{
							if(map1[cnt2+cnt3*MapInfo[0]]<200 || map1[cnt2+cnt3*MapInfo[0]]>219)
							{
								if(map1[cnt1+cnt3*MapInfo[0]]<600 || map1[cnt1+cnt3*MapInfo[0]]>619)
								{
									if(map1[cnt2+cnt3*MapInfo[0]]<600 || map1[cnt2+cnt3*MapInfo[0]]>619)
									{
										enemy[13+i*enm_data[2]]=0;
										enemy[12+i*enm_data[2]]=0;
									}else{
										return;
									}
								}else{
									return;
								}
							}else{
								return;
							}
						}else{
							return;
						}
					}else{
						return;
					}
				}else{
					return;
				}
			}
			enemy[12+i*enm_data[2]]++;
			if(enemy[12+i*enm_data[2]]>=10)
			{
				enemy[12+i*enm_data[2]]=0;
				// Every 10th tick the speed drops by 3. Values in -1..2 jump to -3, so 0 becomes
				// -3, and the speed floors at -8.
				enemy[13+i*enm_data[2]]=enemy[13+i*enm_data[2]]-3;
				if(enemy[13+i*enm_data[2]]<=2 && enemy[13+i*enm_data[2]]>-2)
				{
					enemy[13+i*enm_data[2]]=-3;
				}
				if(enemy[13+i*enm_data[2]]<-8)
				{
					enemy[13+i*enm_data[2]]=-8;
				}
			}
			j=enemy[13+i*enm_data[2]];
			// While falling past x 630-2*j1, vertical motion is suppressed.
			if(enemy[1+i*enm_data[2]]>630-j1-j1 && enemy[13+i*enm_data[2]]<0){
				j=0;
			}
			// Cube of the negated speed, divided by 25. Speed -8 gives 512/25 = 20 px down, and
			// speed -3 gives 27/25 = 1 px.
			j = (-j)*(-j)*(-j);
			enemy[2+i*enm_data[2]] = enemy[2+i*enm_data[2]] - j/25;
			cnt1 = (enemy[1+i*enm_data[2]]+j1)/32;
			cnt2 = (enemy[1+i*enm_data[2]]+j1)/32;
			cnt3 = MapInfo[1]-(enemy[2+i*enm_data[2]]+28)/32;
			// Within 32 px of the map top, the step ends before any tile lookup.
			if(enemy[2+i*enm_data[2]]>MapInfo[3]-32){
				return;
			}
			if(enemy[13+i*enm_data[2]]<=0)
			{
				if(map1[cnt1+cnt3*MapInfo[0]]>=100 && map1[cnt1+cnt3*MapInfo[0]]<=119
				|| map1[cnt1+cnt3*MapInfo[0]]>=200 && map1[cnt1+cnt3*MapInfo[0]]<=219
				|| map1[cnt1+cnt3*MapInfo[0]]>=600 && map1[cnt1+cnt3*MapInfo[0]]<=619
				|| map1[cnt2+cnt3*MapInfo[0]]>=600 && map1[cnt2+cnt3*MapInfo[0]]<=619)
				{
					// Landing snaps to 16 px below the top of the row found after the move.
					enemy[2+i*enm_data[2]]=(MapInfo[1]-cnt3)*32-16;
					enemy[13+i*enm_data[2]]=10;
				}
			}else{
				if(enemy[1+i*enm_data[2]]<630-j1-j1)
				{
					cnt=(enemy[1+i*enm_data[2]]+j1)/32;
					// While rising, j is negative, so -j/25 looks ahead by this step's rise, plus
					// 64 px, for ceiling tiles 100–119 or 200–219. A hit turns the enemy around at
					// speed -3.
					cnt3 = MapInfo[1]-(enemy[2+i*enm_data[2]]-j/25+16+48)/32;
					if(map1[cnt+cnt3*MapInfo[0]]>=100 && map1[cnt+cnt3*MapInfo[0]]<=119
					|| map1[cnt+cnt3*MapInfo[0]]>=200 && map1[cnt+cnt3*MapInfo[0]]<=219)
					{
						enemy[13+i*enm_data[2]]=-3;
						enemy[12+i*enm_data[2]]=0;
					}
				}
			}
			// An enemy below y -14 is deactivated.
			if(enemy[2+i*enm_data[2]]<=-14)
			{
				enemy[i*enm_data[2]]=0;
			}
		}
		/// <summary>
		/// Returns the tile value at a pixel position, or 101 (a solid marker) for
		/// negative x or when a carrier item covers the point. Rows above the map are clamped to
		/// the top row.
		/// </summary>
		protected static int map1_item_j(int x,int y)
		{
			int cnt,cnt2,ret;
			// The column is x/32 and the row counts from the top. With MapInfo[1]=15, y 40 gives
			// row 13.
			cnt = x/32;
			cnt2=MapInfo[1]-1-y/32;
			if(cnt2<=0)cnt2=0;
			if(x<0)
			{
				ret=101;
				return ret;
			}
			ret = map1[cnt+cnt2*MapInfo[0]];
			var group=0;
			var tmp1=0;
			var i=0;
			for(i=0;i<item_data[1];i++)
			{
				if(item[i*item_data[2]]==1)
				{
					tmp1=item[3+i*item_data[2]]%100;
					group=item[3+i*item_data[2]]/100;
					// The point must lie strictly inside the item's box. Group 2 items do not
					// count here.
					if(item[1+i*item_data[2]]<x && x<item[1+i*item_data[2]]+(item_data[0]-1) && item[2+i*item_data[2]]<y && y<item[2+i*item_data[2]]+item_data[0])
					{
						if(group==3 &&tmp1>=1 &&tmp1<=4
						||group==8
						||group==10 && tmp1==7)
						{
					        ret=101;
					        break;
						}
					}
				}
			}
			return ret;
		}
		/// <summary>
		/// Same lookup as map1_item_j, except that the item at item_index is left out of the
		/// overlay, so it cannot block itself.
		/// </summary>
		protected static int map1_item_j_Isitem(int x,int y,int item_index)
		{
			int i,tmp1,cnt,cnt2,group,ret;
			if(x<0)
			{
				ret=101;
				return ret;
			}
			cnt = x/32;
			cnt2=MapInfo[1]-1-y/32;
			if(cnt2<=0)cnt2=0;
			ret = map1[cnt+cnt2*MapInfo[0]];
			for(i=0;i<item_data[1];i++)
			{
				if(item[i*item_data[2]]==1 && item_index!=i)
				{
					tmp1=item[3+i*item_data[2]]%100;
					group=item[3+i*item_data[2]]/100;
					if(item[1+i*item_data[2]]<x && x<item[1+i*item_data[2]]+(item_data[0]-1) && item[2+i*item_data[2]]<y && y<item[2+i*item_data[2]]+item_data[0])
					{
						if(group==3 &&tmp1>=1 &&tmp1<=4
						||group==8
						||group==10 && tmp1==7)
						{
					        ret=101;
					        break;
						}
					}
				}
			}
			return ret;
		}
	}
}
