/*
 * Holds a treasure's position, type and value, and for type 0 picks a texture index from the
 * value.
 */
using Microsoft.Xna.Framework;

namespace Dwarves
{
	public class Treasure
	{
		public Vector2 m_v2Position;

		public int m_iType;

		public int m_iValue;

		public int m_iGlimmer;

		public int m_iTexture;

		public Treasure(Vector2 p_v2Position, int p_iType, int p_iValue)
		{
			this.m_v2Position = p_v2Position;
			this.m_iType = p_iType;
			this.m_iValue = p_iValue;
			if (this.m_iType != 0)
			{
				return;
			}
			// The bands end at 20, 50, 100, 250 and 500, so value 120 gives texture 3 and 500 or
			// more gives 5.
			if (this.m_iValue < 20)
			{
				this.m_iTexture = 0;
				return;
			}
			if (this.m_iValue < 50)
			{
				this.m_iTexture = 1;
				return;
			}
			if (this.m_iValue < 100)
			{
				this.m_iTexture = 2;
				return;
			}
			if (this.m_iValue < 250)
			{
				this.m_iTexture = 3;
				return;
			}
			if (this.m_iValue < 500)
			{
				this.m_iTexture = 4;
				return;
			}
			this.m_iTexture = 5;
		}
	}
}
