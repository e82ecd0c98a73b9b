/*
 * Editor-created asset holding six integer personality and skill values for an enemy AI; each is
 * set in the inspector and exposed through a read-only getter.
 */
using System;
using UnityEngine;

namespace IOGame
{
	[CreateAssetMenu(fileName = "EnemyAIStats", menuName = "IOStats/IOEnemyAIStats", order = 1)]
	[Serializable]
	public class EnemyAIStats : ScriptableObject
	{
		/// <summary>
		/// The inspector slider spans 0 to 2, and every field defaults to 0; the getters return the
		/// stored value as is.
		/// </summary>
		[Range(0f, 2f)]
		[SerializeField]
		private int aggressiveness = 0;

		[Range(0f, 2f)]
		[SerializeField]
		private int bravery = 0;

		[Range(0f, 2f)]
		[SerializeField]
		private int certainty = 0;

		[Range(0f, 2f)]
		[SerializeField]
		private int intelligence = 0;

		[Range(0f, 2f)]
		[SerializeField]
		private int escapeTalent = 0;

		[Range(0f, 2f)]
		[SerializeField]
		private int attackTalent = 0;

		public int Aggressiveness
		{
			get
			{
				return aggressiveness;
			}
		}

		public int Bravery
		{
			get
			{
				return bravery;
			}
		}

		public int Intelligence
		{
			get
			{
				return intelligence;
			}
		}

		public int EscapeTalent
		{
			get
			{
				return escapeTalent;
			}
		}

		public int AttackTalent
		{
			get
			{
				return attackTalent;
			}
		}

		public int Certainty
		{
			get
			{
				return certainty;
			}
		}
	}
}
