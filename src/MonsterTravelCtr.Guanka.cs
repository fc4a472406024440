/*
 * Holds the state of the current level: its number, the last level (fixed at 2 by the
 * constructor), which question of the level is in play, which car is the demo, its number and the
 * direction flag.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class MonsterTravelCtr : MonoBehaviour
{
    public class Guanka{
        
        public Guanka(){
            guanka_last = 2;
        }
        public int guanka { get; set; }
        public int guanka_last { get; set; }
        public int quesIndex { get; set; }
        public int demoIndex { get; set; }
        public int demoNum { get; set; }
        public bool isUp{ get; set; }
        public List<int> demoNums{ get; set; }

        /// <summary>
        /// Resets quesIndex to 0 and refills demoNums from 3 to 8 via Common.BreakRank. Only level
        /// 1 forces demoIndex to 1; other levels leave it to TShowCar.
        /// </summary>
        public void Set (int _guanka) {
			guanka = _guanka;
			quesIndex = 0;
			demoNums = Common.BreakRank (new List<int>{ 3, 4, 5, 6, 7,8 });
			switch (_guanka) {
			case 1:
				demoIndex = 1;
				break;
			case 2:
				break;
			case 3:
				break;

			case 4:
				break;
			case 5:
				break;
			}

		}
    }
}
