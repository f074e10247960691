using UnityEngine;

namespace Game.Model
{
	/// <summary>
	/// Per-enemy data passed to Enemy.setState; curHealth starts equal to health.
	/// </summary>
	public class EnemyModel {

		public EnemyModel(){}

		public int step{
			get;
			set;
		}
		public int state{
			get;
			set;
		}
		public float speed{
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
		public int damage{
			get;
			set;
		}
	}
}
