/*
 * An immutable pair of doubles: each operator builds a new Vector instead of changing either
 * operand, so positions can be shared between objects.
 */
using System;

namespace NeuralNetEvolution
{
    /// <summary>
    /// A position or displacement in the world, in pixels.
    /// </summary>
    public class Vector
    {
        private double x;
        private double y;

        public double X
        {
            get { return x; }
        }
        public double Y
        {
            get { return y; }
        }

        public double Length
        {
            // Euclidean length; for (3, 4) this gives 5.
            get { return Math.Sqrt(x * x + y * y); }
        }

        public Vector(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector operator +(Vector a, Vector b)
        {
            return new Vector(a.x + b.x, a.y + b.y);
        }

        /// <summary>
        /// Gives the displacement from b to a, as used for the offset from an eye to an object.
        /// </summary>
        public static Vector operator -(Vector a, Vector b)
        {
            return new Vector(a.x - b.x, a.y - b.y);
        }
    }
}
