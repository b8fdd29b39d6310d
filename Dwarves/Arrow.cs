/*
 * Holds one arrow's position, direction, color, length and health as public fields that other code
 * reads and changes.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
	public class Arrow
	{
		public Vector2 m_v2Position;

		public int m_iDirection;

		public int m_iLength;

		public string m_sColor;

		public float m_fHealth;

		public float m_fMaxHealth;

		public Arrow(Vector2 p_v2Position, int p_iDirection, string p_sColor, int p_iLength)
		{
			this.m_v2Position = p_v2Position;
			this.m_iDirection = p_iDirection;
			this.m_sColor = p_sColor;
			// Both health values start at 3600, and no parameter sets them.
			this.m_fMaxHealth = 3600f;
			this.m_fHealth = 3600f;
			this.m_iLength = p_iLength;
		}
	}
}
