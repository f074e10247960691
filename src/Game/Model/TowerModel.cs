using UnityEngine;

namespace Game.Model
{
	/// <summary>
	/// Per-tower data passed to Tower.setState; curHealth and state are what saveTower writes out.
	/// </summary>
	public class TowerModel {

		public TowerModel(){}

		public int Level{
			get;
			set;
		}
		public float ShootWaitTime{
			get;
			set;
		}
		public int step{
			get;
			set;
		}
		public int state{
			get;
			set;
		}
		public int damage{
			get;
			set;
		}
		public float posX{
			get;
			set;
		}
		public int health{
			get;
			set;
		}
		public int curHealth{
			get;
			set;
		}
	}

}
