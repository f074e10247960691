using UnityEngine;

namespace Game.Model
{
	/// <summary>
	/// Per-enemy data passed to Enemy.setState; curHeath starts equal to heath.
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
		public int heath{
			get;
			set;
		}
		public int curHeath{
			get;
			set;
		}
		public int dame{
			get;
			set;
		}
	}
}
