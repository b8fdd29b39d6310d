/*
 * Checks that SaveLoad writes a PointlessData to a file and reads back its dug count, completed
 * challenges and rush-mode score. It then checks that loading a file serialized with a different
 * type throws SerializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Dwarves;
using Xunit;

namespace Dwarves.Tests
{
    // The lifetime statistics that LoadContent reads back from HurrDurr.
    public class SaveLoadTests
    {
        [Fact]
        public void PointlessDataRoundTripsAndTheBinderRefusesOtherTypes()
        {
            // A fresh temporary folder keeps the written file apart from any earlier run's files.
            string sFolder = Directory.CreateTempSubdirectory("dwarves").FullName;
            PointlessData xData = new PointlessData();
            xData.iSquaresDug = 42;
            xData.liChallengesCompleted.Add(3);
            xData.lxRushModeEntries.Add(new HighScoreEntry("Urist", 1234, 1));
            SaveLoad.SavePointlessData(xData, Path.Combine(sFolder, "HurrDurr"));

            PointlessData xRead = SaveLoad.LoadPointlessData(Path.Combine(sFolder, "HurrDurr"));
            Assert.Equal(42, xRead.iSquaresDug);
            Assert.Equal(new List<int> { 3 }, xRead.liChallengesCompleted);
            Assert.Equal("Urist", xRead.lxRushModeEntries[0].sName);
            Assert.Equal(1234, xRead.lxRushModeEntries[0].iScore);

            // A file holding a type that is not on the binder's list is refused, not created.
            using (FileStream xStream = File.Create(Path.Combine(sFolder, "Other")))
            {
#pragma warning disable SYSLIB0011
                new BinaryFormatter().Serialize(xStream, new List<double> { 1.5 });
#pragma warning restore SYSLIB0011
            }
            Assert.Throws<SerializationException>(() => SaveLoad.LoadPointlessData(Path.Combine(sFolder, "Other")));
        }
    }
}
