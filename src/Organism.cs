using System;
using System.Collections.Generic;
using System.Drawing;

namespace NeuralNetEvolution
{
    /// <summary>
    /// A creature whose eyes feed its brain, built from a genome, and whose brain steers it.
    /// </summary>
    public class Organism : SolidObject
    {
        private Genome genome;
        private NeuralNet brain;
        private List<Eye> eyes;
        private double dir;
        private double energy;

        public NeuralNet Brain
        {
            get { return brain; }
        }

        public double Dir
        {
            get { return dir; }
        }

        public Organism(Vector pos, Genome genome)
        {
            this.Pos = pos;
            this.genome = genome;
            // Elites pass on as the same genome objects, so their old fitness is cleared here.
            genome.fitness = 0;
            brain = new NeuralNet(genome);
            dir = Controller.random.NextDouble() * Math.PI * 2;
            energy = Params.organismStartEnergy;
            // Light blue, unlike the pellets
            r = 0;
            g = 128;
            b = 255;

            eyes = new List<Eye>();
            for (int i = 0; i < Params.eyes; i++)
            {
                // Spread the eyes evenly about the heading
                double offset = Params.eyeSpacing * (i - (Params.eyes - 1) / 2.0);
                eyes.Add(new Eye(this, offset, Params.receptorsPerEye, Params.eyeFov));
            }
        }

        public void Sense()
        {
            List<double> inputs = new List<double>();
            foreach (Eye eye in eyes)
            {
                inputs.AddRange(eye.GetInputs());
            }
            brain.Update(inputs);
        }

        // Returns true once the organism has died
        public bool Act()
        {
            List<double> outputs = brain.GetOutputs();

            // Turn and move forward, staying on the canvas
            dir = Controller.AnglePI(dir + Params.maxTurn * (outputs[1] - outputs[2]));
            double speed = Params.maxSpeed * outputs[0];
            double x = Math.Max(0, Math.Min(Controller.CANVAS_WIDTH, Pos.X + speed * Math.Cos(dir)));
            double y = Math.Max(0, Math.Min(Controller.CANVAS_HEIGHT, Pos.Y + speed * Math.Sin(dir)));
            Pos = new Vector(x, y);

            // Eat every pellet touched
            foreach (Pellet p in Controller.pellets)
            {
                if (p.Energy > 0 && (p.Pos - Pos).Length <= (Params.organismSize + Params.pelletSize) / 2)
                {
                    energy += p.Energy;
                    p.Energy = 0;
                }
            }

            // Living costs energy, so every generation ends
            energy -= Params.energyLossPerTick;
            genome.fitness++;
            return energy <= 0;
        }

        public void Draw(Graphics gfx)
        {
            float size = (float)Params.organismSize;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(r, g, b)))
            {
                gfx.FillEllipse(brush, (float)Pos.X - size / 2, (float)Pos.Y - size / 2, size, size);
            }
            foreach (Eye eye in eyes)
            {
                eye.Draw(gfx);
            }
        }
    }
}
