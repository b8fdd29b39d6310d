/*
 * Plain container for cave decoration data: the number of wall kinds (71) and ground kinds (36),
 * plus byte grids for each kind, which stay null until assigned.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace Dwarves
{
	public class CaveDecorations
	{
		public int iNumberOfWallDecs = 71;
		public int iNumberOfGroundDecs = 36;
		
		public Byte[,] abyWallDecorations;
		public Byte[,] abyWallDecorationAppearcounter;
		
		public Byte[,] abyGroundDecorations;
		public Byte[,] abyGroundDecorationAppearcounter;
		
		public Byte[] abyEliteTexture;
	}
}
