/*
 * Checks the network and the genetic algorithm against their own data. One test recomputes the
 * output layer by hand after a single Update. The other checks the size, elite order and
 * chromosome validity of a new generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Controller's lists and Random are static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NeuralNetEvolution.Tests
{
    public class BrainTests
    {
        [Fact]
        public void UpdateMovesSignalsOneLayer()
        {
            Genome genome = new Genome();
            NeuralNet net = new NeuralNet(genome);
            List<double> inputs = new List<double>();
            for (int i = 0; i < Params.inputs; i++)
            {
                // Inputs cycle through 0, 0.25, 0.5, 0.75 and 1, so each input carries a known
                // value.
                inputs.Add((i % 5) / 4.0);
            }

            net.Update(inputs);

            List<double> outputs = net.GetOutputs();
            Assert.Equal(Params.outputs, outputs.Count);
            for (int k = 0; k < Params.outputs; k++)
            {
                // Chromosomes cover the hidden neurons first and the outputs after, so output k
                // sits at index hidden + k.
                Chromosome c = genome.GetChromosome(Params.hidden + k);
                double sum = -c.GetThreshold();
                for (int j = 0; j < c.GetInputLength(); j++)
                {
                    int source = c.GetInputIndex(j);
                    // Hidden neurons still hold their starting output of 0.
                    sum += (source < Params.inputs ? inputs[source] : 0) * c.GetInputWeight(j);
                }
                // The expected output is the logistic of the weighted sum minus the threshold,
                // matched to 12 decimal places.
                Assert.Equal(1 / (1 + Math.Exp(-sum)), outputs[k], 12);
            }
        }

        [Fact]
        public void NewGenerationKeepsSizeElitesAndValidChromosomes()
        {
            List<Genome> genomes = new List<Genome>();
            for (int i = 0; i < Params.popSize; i++)
            {
                Genome genome = new Genome();
                // Fitness equals the index, so the fittest genome is the last one.
                genome.fitness = i;
                genomes.Add(genome);
            }

            List<Genome> next = GeneticAlgorithm.CreateNewGenomes(genomes);

            Assert.Equal(Params.popSize, next.Count);
            for (int i = 0; i < Params.eliteSelection; i++)
            {
                // Elites must be the very same objects, fittest first: next[0] is genomes[popSize
                // - 1].
                Assert.Same(genomes[Params.popSize - 1 - i], next[i]);
            }
            foreach (Genome child in next.Skip(Params.eliteSelection))
            {
                List<Chromosome> chromosomes = child.GetAllChromosomes();
                Assert.Equal(Params.hidden + Params.outputs, chromosomes.Count);
                for (int c = 0; c < chromosomes.Count; c++)
                {
                    List<int> sources = chromosomes[c].GetAllInputIndex();
                    Assert.Equal(sources.Count, chromosomes[c].GetAllInputWeights().Count);
                    Assert.All(sources, s => Assert.InRange(s, 0, Params.inputs + Params.hidden - 1));
                    // A chromosome's own neuron, at index c + inputs, may appear as a source more
                    // than once; any other repeated source fails the test.
                    List<int> others = sources.Where(s => s != c + Params.inputs).ToList();
                    Assert.Equal(others.Count, others.Distinct().Count());
                }
            }
        }
    }
}
