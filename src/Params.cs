using System;

namespace NeuralNetEvolution
{
    /// <summary>
    /// Every setting of the simulation in one place. Neurons are ordered inputs, hidden, outputs.
    /// </summary>
    public static class Params
    {
        // Eye layout: each eye's receptors give the r, g, b of what they see.
        public static int eyes = 2;
        public static int receptorsPerEye = 3;
        public static double eyeFov = Math.PI / 3;
        // Angle between neighbouring eyes, which sit symmetrically about the heading.
        public static double eyeSpacing = Math.PI / 4;
        public static double viewDistance = 250;

        // Neural net
        public static int inputs = eyes * receptorsPerEye * 3;
        public static int hidden = 8;
        // Output 0 is the speed, outputs 1 and 2 turn one way and the other.
        public static int outputs = 3;
        public static int totalNeurons = inputs + hidden + outputs;
        public static int inputsIndex = 0;
        public static int hiddenIndex = inputs;
        public static int outputsIndex = inputs + hidden;

        // Genetic algorithm
        public static int popSize = 20;
        public static int eliteSelection = 4;
        public static double mutateRate = 0.1;
        public static double mutateFactor = 1.1;
        public static double initMaxThreshold = 1.0;
        public static double initMaxWeight = 3;
        public static int initMaxSynapsesPerNeuron = 6;

        // World
        public static int maxPellets = 100;
        public static double pelletEnergy = 100;
        public static double pelletSize = 6;
        public static double organismSize = 16;
        public static double organismStartEnergy = 300;
        public static double energyLossPerTick = 1;
        public static double maxSpeed = 3;
        public static double maxTurn = 0.2;

        // Display and console
        public static bool drawBrain = false;
        public static bool drawStats = true;
        public static bool drawSynapses = true;
        public static bool consolePrintTPS = false;
        public static bool consolePrintFPS = false;
    }
}
