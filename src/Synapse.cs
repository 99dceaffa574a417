namespace NeuralNetEvolution
{
    /// <summary>
    /// A weighted connection feeding one neuron's output into the neuron that holds it.
    /// </summary>
    public class Synapse
    {
        private Neuron inputNeuron;
        private double weight;

        public Synapse(Neuron inputNeuron, double weight)
        {
            this.inputNeuron = inputNeuron;
            this.weight = weight;
        }

        public Neuron GetInputNeuron()
        {
            return inputNeuron;
        }

        public double GetWeight()
        {
            return weight;
        }

        public double GetInput()
        {
            // The source's current output, so a signal moves one neuron per Update.
            return inputNeuron.GetOutput() * weight;
        }
    }
}
