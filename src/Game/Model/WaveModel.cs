/*
 * Groups a list of enemy models with one float time value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Model
{
	public class WaveModel {

		public WaveModel(){}

		public List<EnemyModel> enemy{
			get;
			set;
		}
		public float time{
			get;
			set;
		}
	}
}
