/*
 * A position and an RGB colour; ColorLight scales each channel into 0 to 1.
 */
using System.Collections.Generic;

namespace NeuralNetEvolution
{
    public class SolidObject
    {
        public Vector Pos;
        public int r;
        public int g;
        public int b;
        public List<double> ColorLight
        {
            get { return new List<double> { r / 255.0, g / 255.0, b / 255.0 }; }
        }
    }
}
