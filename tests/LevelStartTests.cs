/*
 * Checks the state a fresh level 1 starts in, which the other tests' arithmetic builds on: 50
 * food, three workers, a hero and the level and objective labels.
 */
using game;
using UnityEngine;
using Xunit;

namespace tests
{
    public class LevelStartTests
    {
        [Fact]
        public void LevelStartsWithResourcesPeopleAndLevelNumber()
        {
            Play.Level();
            ResourceList res = CLevelController.Instance.resource;
            Assert.Equal(50, res.getValue("food"));
            Assert.Equal(3, CUnitController.Instance.getAllWarkersByType(E_PEOPLE_TYPE.E_WORKER).Count);
            Assert.NotNull(CUnitController.Instance.getWorkerByType(E_PEOPLE_TYPE.E_HERO));
            Assert.Equal("Level 1", Play.Get<UnityEngine.UI.Text>("canvas/level_number_text").text);
            Assert.Equal("0/1", Play.Get<UnityEngine.UI.Text>("canvas/objectives_panel/objective_text0").text);
        }
    }
}
