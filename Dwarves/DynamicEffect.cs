/*
 * Describes one effect by a type string, a position, a direction and two spare values, A and B,
 * that each constructor fills according to the type. The three overloads differ in how many spare
 * values the caller passes, and types a constructor does not name keep zeros.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
	public class DynamicEffect
	{
		public Vector2 m_v2Position;

		public int m_iDirection;

		public Vector2 m_v2Direction;

		public Vector2 m_v2Offset;

		public float m_fCounter;

		public int m_iAltValA;

		public float m_fAltValB;

		public string m_sType;

		public bool b_iAADestroy;

		/// <summary>
		/// Stays 0 unless the type is MrDig, Shockwave, ShamanShockwave, BossDeathShockwave or
		/// TowerSpike, whose constructors set it to 1.
		/// </summary>
		public int m_iLayer;

		public DynamicEffect(Vector2 p_v2Position, int p_iDirection, string p_sType, int p_iAltValueA, float p_fAltValueB)
		{
			this.m_v2Position = p_v2Position;
			this.m_iDirection = p_iDirection;
			this.m_sType = p_sType;
			this.m_iAltValA = p_iAltValueA;
			this.m_fAltValB = p_fAltValueB;
			// Only MrDig changes the layer here, and both spare values come from the caller.
			if (p_sType == "MrDig")
			{
				this.m_iLayer = 1;
			}
		}

		public DynamicEffect(Vector2 p_v2Position, int p_iDirection, string p_sType, int p_iAltValue)
		{
			this.m_v2Position = p_v2Position;
			this.m_iDirection = p_iDirection;
			this.m_sType = p_sType;
			this.m_iAltValA = p_iAltValue;
			// FlameRed moves the caller's integer into B and fixes A at 30, so passing 12 gives A
			// 30 and B 12.
			if (p_sType == "FlameRed")
			{
				this.m_iAltValA = 30;
				this.m_fAltValB = p_iAltValue;
			}
		}

		public DynamicEffect(Vector2 p_v2Position, int p_iDirection, string p_sType)
		{
			this.m_v2Position = p_v2Position;
			this.m_iDirection = p_iDirection;
			this.m_sType = p_sType;
			// Names must match exactly, spaces and case included, and an unmatched name leaves A
			// and the layer at 0.
			if (p_sType == "DiggingDust")
			{
				this.m_iAltValA = 50;
			}
			else if (p_sType == "Coin")
			{
				this.m_iAltValA = 80;
			}
			else if (p_sType == "Flash")
			{
				this.m_iAltValA = 64;
			}
			else if (p_sType == "DisarmFlash")
			{
				this.m_iAltValA = 127;
			}
			else if (p_sType == "Fading Dwarf")
			{
				this.m_iAltValA = 45;
			}
			else if (p_sType == "LevelUp")
			{
				this.m_iAltValA = 160;
			}
			else if (p_sType == "Glimmer")
			{
				this.m_iAltValA = 100;
			}
			else if (p_sType == "LichPhantom")
			{
				this.m_iAltValA = 150;
			}
			else if (p_sType == "LichExplosion")
			{
				this.m_iAltValA = 50;
			}
			else if (p_sType == "Rock Explosion")
			{
				this.m_iAltValA = 400;
			}
			else if (p_sType == "DwarfAttention")
			{
				this.m_iAltValA = 50;
			}
			else if (p_sType == "Boss Explosion")
			{
				this.m_iAltValA = 60;
			}
			else if (p_sType == "ShamanShockwave" || p_sType == "Shockwave")
			{
				this.m_iAltValA = 85;
				this.m_iLayer = 1;
			}
            else if (p_sType == "BossDeathShockwave")
            {
                this.m_iAltValA = 85;
                this.m_iLayer = 1;
            }
			else if (p_sType == "Tower1Hit")
			{
				this.m_iAltValA = 30;
			}
			else if (p_sType == "TowerSpike")
			{
				this.m_iAltValA = 45;
				this.m_iLayer = 1;
			}
			else if (p_sType == "ShamanDeath")
			{
				this.m_iAltValA = 1;
			}
		}
	}
}
