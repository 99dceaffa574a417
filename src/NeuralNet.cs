/*
 * Builds a network from a genome and runs it one step at a time. Neurons are laid out as inputs,
 * then hidden, then outputs, and chromosome k sets the threshold and incoming synapses of neuron
 * Params.inputs + k. Update writes the inputs straight into the input neurons. Every other neuron
 * then computes its next output from the current outputs before any of them commits, so results do
 * not depend on neuron order and loops between neurons are allowed. GetOutputs reads the output
 * neurons, and Draw shows neurons, synapses, weights and thresholds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace NeuralNetEvolution
{
    public class NeuralNet
    {
        List<Neuron> neurons;

        public NeuralNet(Genome genome)
        {
            neurons = new List<Neuron>();

            List<Chromosome> chromosomes = genome.GetAllChromosomes();

            // Create neurons
            int i;
            for (i = 0; i < Params.totalNeurons; i++)
            {
                // Create neuron
                neurons.Add(new Neuron(this, i));
            }
            
            // Create connections
            int chromosomeIndex = 0;
            for (i = Params.inputs; i < Params.totalNeurons; i++)
            {
                Neuron currentNeuron = neurons[i];
                Chromosome c = chromosomes[chromosomeIndex];

                currentNeuron.SetThreshold(c.GetThreshold());

                // Each chromosome input becomes a synapse from the neuron at that index into the
                // current neuron, carrying that input's weight.
                for(int j = 0; j < c.GetInputLength(); j++)
                {
                    int inputNeuronIndex = c.GetInputIndex(j);
                    Neuron inputNeuron = neurons[inputNeuronIndex];

                    double inputWeight = c.GetInputWeight(j);

                    // Create a synapse
                    Synapse syn = new Synapse(inputNeuron, inputWeight);

                    // Add synapse to current neuron
                    currentNeuron.AddSynapse(syn);
                }
                chromosomeIndex++;
            }
        }

        // Calculates output and passes it to next neuron
        public void Update(List<double> inputs)
        {
            // Sets input neurons to input values
            for (int i = 0; i < Params.inputs; i++)
            {
                // inputs must hold at least Params.inputs values; input neurons take them as
                // given, with no threshold or sigmoid.
                neurons[i].SetOutput(inputs[i]);
            }

            // The first pass only fills outputNext and the second commits it, so a signal moves
            // one neuron per call. A path from an input through a hidden neuron to an output needs
            // two calls to reach the output.
            for (int i = Params.inputs; i < Params.totalNeurons; i++)
            {
                neurons[i].CalcNextOutput();
            }

            for (int i = Params.inputs; i < Params.totalNeurons; i++)
            {
                neurons[i].UpdateOutput();
            }
        }

        public List<double> GetOutputs()
        {
            List<double> results = new List<double>();
            // Output neurons occupy indices outputsIndex to totalNeurons - 1. Their values come
            // from the sigmoid, so they lie between 0 and 1, or are 0 before the first Update.
            for (int i = Params.outputsIndex; i < Params.totalNeurons; i++)
            {
                results.Add(neurons[i].GetOutput());
            }
            
            return results;
        }

        public void Draw(Graphics g, float neuronSize)
        {
            for(int i = 0; i < Params.totalNeurons; i++)
            {
                Neuron n = neurons[i];
                // Draw Synapses

                if (Params.drawSynapses)
                {
                    // Each synapse is drawn from the receiving neuron to its source. It fades from
                    // white (weight of at least 0) or red (negative weight) at the receiving end
                    // to black at the source, with the weight printed at the midpoint.
                    foreach (Synapse s in n.GetSynapses())
                    {
                        Neuron n2 = s.GetInputNeuron();

                        PointF p1 = new PointF(n.DrawX, n.DrawY);
                        PointF p2 = new PointF(n2.DrawX, n2.DrawY);

                        // A neuron connected to itself has identical end points; these nudges keep
                        // the gradient brush's two points apart.
                        if (p1.X == p2.X)
                        {
                            p2.X += 0.01f;
                        }
                        if (p1.Y == p2.Y)
                        {
                            p2.Y += 0.01f;
                        }

                        Color gradientTo;
                        if (s.GetWeight() >= 0)
                        {
                            gradientTo = Color.White;
                        }
                        else
                        {
                            gradientTo = Color.Red;
                        }

                        // Draw
                        using (LinearGradientBrush myBrush = new LinearGradientBrush(p1, p2,
                           gradientTo, Color.Black))
                        using (Pen myPen = new Pen(myBrush))
                        using (Font font = new Font("Arial", 8))
                        using (SolidBrush weightBrush = new SolidBrush(gradientTo))
                        {
                            g.DrawLine(myPen, p1, p2);
                            g.DrawString(s.GetWeight().ToString("0.00"), font, weightBrush, new PointF(p1.X-(p1.X-p2.X)/2, p1.Y-(p1.Y-p2.Y)/2));
                        }
                    }
                }

                // Draw Neurons
                n.Draw(g, neuronSize);
                // Draw Threshold
                using (Font font = new Font("Arial", 8))
                {
                    // The threshold is printed in red just left of and above the neuron's centre.
                    g.DrawString(n.GetThreshold().ToString("0.00"), font, Brushes.Red, new PointF(n.DrawX - 12, n.DrawY - 6));
                }
            }
        }
    }

    /// <summary>
    /// Keeps its incoming synapses, a threshold subtracted from their sum, and a double-buffered
    /// output: CalcNextOutput writes outputNext, and UpdateOutput moves it into output.
    /// </summary>
    public class Neuron
    {
        NeuralNet net;

        private int index;
        private List<Synapse> synapses;
        private double threshold;
        
        private double output;
        private double outputNext;

        /// <summary>
        /// Screen position, computed once in the constructor from the neuron's index.
        /// </summary>
        private float drawX;
        private float drawY;

        public float DrawX
        {
            get { return drawX; }
        }
        public float DrawY
        {
            get { return drawY; }
        }

        public Neuron(NeuralNet net, int index)
        {
            this.net = net;
            this.index = index;
            synapses = new List<Synapse>();
            threshold = 0;
            output = 0;
            outputNext = 0;

            // Calculate draw position
            if (index < Params.hiddenIndex)
            {
                // Input region
                int level = index - Params.inputsIndex;
                drawX = 50;
                // Inputs form a column at x = 50, spaced evenly using integer division. With 8
                // inputs, input 0 sits at 900 * 1 / 9 = 100 and each following one 100 lower.
                drawY = Controller.CANVAS_HEIGHT * (level + 1) / (Params.inputs + 1);
            }
            else if (index < Params.outputsIndex)
            {
                // Hidden region
                int level = index - Params.hiddenIndex;
                // Hidden neurons are spread evenly by angle around an ellipse centred at (800,
                // 450), the middle of the 1600 by 900 canvas.
                double angle = (2 * Math.PI * level) / Params.hidden;
                drawX = 800 + 533.3333f * (float)Math.Cos(angle);
                drawY = 450 + 300 * (float)Math.Sin(angle);
            }
            else
            {
                // Output region
                int level = index - Params.outputsIndex;
                // Outputs form a column at x = 1550, spaced the same way as the inputs.
                drawX = 1550;
                drawY = Controller.CANVAS_HEIGHT * (level + 1) / (Params.outputs + 1);
            }
        }

        public void AddSynapse(Synapse synapse)
        {
            synapses.Add(synapse);
        }

        /// <summary>
        /// Keeps the given list itself rather than adding to the current one.
        /// </summary>
        public void SetSynapses(List<Synapse> synapses)
        {
            this.synapses = synapses;
        }

        public List<Synapse> GetSynapses()
        {
            return synapses;
        }

        public void ClearSynapses()
        {
            synapses.Clear();
        }

        public void SetThreshold(double threshold)
        {
            this.threshold = threshold;
        }

        public double GetThreshold()
        {
            return threshold;
        }

        public int GetIndex()
        {
            return index;
        }

        /// <summary>
        /// True for any neuron with no incoming synapses, including hidden or output neurons that
        /// received none.
        /// </summary>
        public bool IsInput()
        {
            return synapses.Count == 0;
        }

        public void UpdateOutput()
        {
            // Commits the value from CalcNextOutput and clears outputNext to 0.
            this.output = outputNext;
            outputNext = 0;
        }

        public void SetOutput(double output)
        {
            this.output = output;
        }

        public double GetOutput()
        {
            return output;
        }

        public void CalcNextOutput()
        {
            // With threshold 0.5 and synapse inputs 0.3 and 0.7 the sum is 0.5, giving
            // sigmoid(0.5) ≈ 0.62; with no synapses the output is sigmoid(-threshold).
            double sum = -threshold;
            for (int i = 0; i < synapses.Count; i++)
            {
                sum += synapses[i].GetInput();
            }
            outputNext = Sigmoid(sum);
        }

        /// <summary>
        /// Maps any x into 0 to 1, giving 0.5 at 0; a very negative x makes Exp overflow to
        /// infinity, and the result becomes 0.
        /// </summary>
        public double Sigmoid(double x)
        {
            // Adjust output to be between 0 and 1
            return 1 / (1 + Math.Exp(-x)); 
        }

        public void Draw(Graphics g, float size)
        {
            // The grey level follows the output: 0 draws black and 1 draws white at 255.
            int colData = (int)(GetOutput() * 255);
            // Draw Circle
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(colData, colData, colData)))
            {
                g.FillEllipse(brush, drawX - size / 2, drawY - size / 2, size, size);
            }
            g.DrawEllipse(Pens.White, drawX - size / 2, drawY - size / 2, size, size);
        }
    }
}
