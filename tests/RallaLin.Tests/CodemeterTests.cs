/*
 * Checks that a CodeMeter model built for a bundle that ships no runtime package reports nothing
 * installed and logs why.
 */
using System;
using RallaLin.Models;
using Xunit;

namespace RallaLin.Tests
{
    public class CodemeterTests
    {
        [Fact]
        public void WithNoBundledRuntimeNothingIsInstalled()
        {
            var engine = Host.Engine();
            var model = Host.Model(engine);
            // Set to true first, so the assertion below shows that building the CodeMeter model
            // turned the flag off.
            model.IsCodemeterInstalled = true;

            var codemeter = new SiCodemeterModel(new Version("6.50.2624.500"));

            Assert.False(codemeter.IsCodemeterInstalled);
            Assert.False(model.IsCodemeterInstalled);
            Assert.Contains("No codemeter redist installer package found!", engine.Messages);
        }
    }
}
