/*
 * Builds a vector of the given length at an angle in radians from the +X axis; length 2 at π/2
 * gives about (0, 2).
 */
using System;
using Microsoft.Xna.Framework;

namespace ExUtils.Xna
{
    public static class Vector2Ex
    {
        /// <summary>
        /// <paramref name="length"/>から出される<paramref name="rotate"/>方向のベクトルを計算する
        /// </summary>
        public static Vector2 Roll(float length, float rotate)
        {
            return new Vector2(length * (float)Math.Cos(rotate), length * (float)Math.Sin(rotate));
        }
    }
}
