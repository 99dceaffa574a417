using System;
using System.Collections.Generic;
using System.Linq;

namespace NeuralNetEvolution
{
    /// <summary>
    /// Encodes one non-input neuron: its threshold and the (input index, weight) pairs that feed
    /// it. The two lists are kept parallel, so every add or remove touches both at the same
    /// position.
    /// </summary>
    public class Chromosome
    {
        // Even though we have a list of chromosomes to work with (in a genome),
        // we still need an index to know which neuron this chromosome results in
        private int index;

        // For outer neurons, we need to know the index of the input neurons,
        // and the weights of the synapses
        private List<int> inputIndex;
        private List<double> inputWeights;

        // Output neuron information
        private int outputIndex;
        private double outputThreshold;

        /// <summary>
        /// Shares the controller's Random so a whole run draws from one generator.
        /// </summary>
        static Random random = Controller.random;

        // Constructor for mutator
        public Chromosome(int index, Chromosome c, bool mutate)
        {
            // Index counts non-input neurons only, so neuron number is index + Params.inputs.
            this.index = index;
            // Create list for inputs for chromosome
            inputIndex = new List<int>();
            inputWeights = new List<double>();

            // Calculate output index based on index
            outputIndex = index + Params.inputs;

            // Set output to be same as other thesholds
            outputThreshold = c.GetThreshold();

            // Get the inputs and weights to create mutation on
            List<int> indexList = c.GetAllInputIndex();
            // These are the parent's own lists; the loop below copies each entry rather than
            // sharing them, so mutating the child leaves the parent untouched.
            List<double> weightList = c.GetAllInputWeights();

            // Apply any mutation on the threshold
            if (random.NextDouble() < Params.mutateRate)
            {
                // Threshold mutation is not gated by the mutate flag, unlike the weight and
                // input-count mutations.
                if (random.Next(2) == 0)
                {
                    // Multiply or divide keeps the sign; with mutateFactor 1.1 a threshold of 2.0
                    // becomes 2.2 or about 1.82.
                    outputThreshold *= Params.mutateFactor;
                }
                else
                {
                    outputThreshold /= Params.mutateFactor;
                }
            }

            // Apply any mutation on the input number
            int inputChange = 0;

            // Apply any mutation on the inputs
            for (int i = 0; i < indexList.Count; i++)
            {
                inputIndex.Add(indexList[i]);
                inputWeights.Add(weightList[i]);

                // Apply any mutation on existing input weights
                if (mutate && random.NextDouble() < Params.mutateRate)
                {
                    if (random.Next(2) == 0)
                    {
                        inputWeights[i] *= Params.mutateFactor;
                    }
                    else
                    {
                        inputWeights[i] /= Params.mutateFactor;
                    }
                }

                // Apply input weight negation
                if (mutate && random.NextDouble() < Params.mutateRate)
                {
                    inputWeights[i] = -inputWeights[i];
                }
            }

            // Apply any mutation on the input number
            if (mutate && random.NextDouble() < Params.mutateRate)
            {
                // Two independent draws, so the net change is -1, 0 or +1 and a +1 and -1 together
                // cancel.
                inputChange++;
            }
            if (mutate && random.NextDouble() < Params.mutateRate)
            {
                inputChange--;
            }

            // Apply the addition of inputs
            if (inputChange > 0)
            {
                // Stops once every input and hidden neuron is already a source, since no unique
                // index would remain.
                for (int i = 0; i < inputChange && inputIndex.Count < Params.inputs + Params.hidden; i++)
                {
                    // Select an input based on (inputs + hidden neurons)
                    int j = random.Next(Params.inputs + Params.hidden);

                    // Make inputs unique
                    while (j != outputIndex && inputIndex.Contains(j))
                    {
                        // Redraws until the index is new, unless it equals this neuron's own
                        // index, which is accepted even if present.
                        j = random.Next(Params.inputs + Params.hidden);
                    }

                    // Add new input index
                    inputIndex.Add(j);

                    // Add random weight (between -1.0 and 1.0)
                    inputWeights.Add(1.0 - 2.0 * random.NextDouble());
                }
            }
            // Apply the removal of inputs
            else if (inputChange < 0 && inputIndex.Count > 0)
            {
                // inputChange is negative, meaning we need to remove -inputChange inputs
                for (int i = 0; i > inputChange; i--)
                {
                    // Take a random input away
                    int j = random.Next(inputIndex.Count);

                    // Remove inputs
                    inputIndex.RemoveAt(j);
                    // Same position in both lists keeps index and weight paired.
                    inputWeights.RemoveAt(j);
                }
            }
        }

        // Constructor for initial chromosome. Takes an index as an argument
        public Chromosome(int index)
        {
            // Builds a random gene for the first generation.
            this.index = index;
            // Create list for inputs
            inputIndex = new List<int>();
            inputWeights = new List<double>();

            // Calculate output index based on index
            outputIndex = index + Params.inputs;

            // Calculate random threshold
            outputThreshold = Params.initMaxThreshold * random.NextDouble();

            // Calculate random number of synapses
            int syn = random.Next(1 + Params.initMaxSynapsesPerNeuron);
            // Make sure chromosome has maximum number of synapses equal to maximum of inputs and hidden neurons
            if (syn > Params.inputs + Params.hidden)
            {
                // Caps the synapse count at the number of possible sources so the uniqueness loop
                // below can finish.
                syn = Params.inputs + Params.hidden;
            }

            // Calculate synapses
            for (int i = 0; i < syn; i++)
            {
                // Select an input based on (inputs + hidden neurons)
                int j = random.Next(Params.inputs + Params.hidden);

                // Make inputs unique
                while (j != outputIndex && inputIndex.Contains(j))
                {
                    // Same uniqueness rule as in the mutating constructor.
                    j = random.Next(Params.inputs + Params.hidden);
                }

                // Add new input index
                inputIndex.Add(j);

                // Create finished weight
                double weight = (Params.initMaxWeight - 1) - 2.0 * (Params.initMaxWeight - 1) * random.NextDouble();
                // Shifts the magnitude up by one: with initMaxWeight 3, a draw of 2*... in [-2,2]
                // such as 0.5 becomes 1.5, -0.5 becomes -1.5, so |weight| lies in [1,
                // initMaxWeight] unless the draw is exactly 0.
                weight += Math.Sign(weight);

                // Add random weight between -initMaxWeight and -1 or 1 and initMaxWeight
                inputWeights.Add(weight);
            }
        }

        public int GetInputLength()
        {
            return inputIndex.Count;
        }

        public List<int> GetAllInputIndex()
        {
            // Returns the live list, not a copy; callers that modify it change this chromosome.
            return inputIndex;
        }

        public int GetInputIndex(int index)
        {
            return inputIndex[index];
        }

        public List<double> GetAllInputWeights()
        {
            return inputWeights;
        }

        public double GetInputWeight(int index)
        {
            return inputWeights[index];
        }

        public double GetThreshold()
        {
            return outputThreshold;
        }
    }
}
