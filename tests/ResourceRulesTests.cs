/*
 * Exercises the level's resource rules through the running game: the comparison operators on
 * ResourceList, paying a price, hidden income, profile bonuses on work times and enemy speeds, and
 * how clicks on objects spend or withhold resources. Each test starts a fresh level and reads
 * state from CLevelController.Instance or from scene objects found by path. The assertions
 * therefore depend on the level's starting stock of 50 of the first base resource and 30 of the
 * second, which the first two tests pin down.
 */
using game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace tests
{
    public class ResourceRulesTests
    {
        /// <summary>
        /// Index 0 and 1 of the level's BaseResources are the two base sprites used throughout; a
        /// level must be running, since this reads the controller singleton.
        /// </summary>
        static Sprite Base(int i)
        {
            return CLevelController.Instance.BaseResources[i];
        }

        /// <summary>
        /// Builds a two-entry price: the first amount goes on BaseResources[0] through the
        /// constructor, and the second is added on BaseResources[1].
        /// </summary>
        static ResourceList List(int food, int wood)
        {
            ResourceList list = new ResourceList(Base(0), food);
            list.AddResource(Base(1), wood);
            return list;
        }

        [Fact]
        public void GreaterOrEqualCoversEveryCountOfTheRightSide()
        {
            Play.Level();
            ResourceList res = CLevelController.Instance.resource;
            Sprite skull = Play.Get<SpriteRenderer>("Skeleton(Clone)").sprite;
            // The skull is an entry of the level's list held at zero, so the comparisons below
            // also cover a zero entry.
            Assert.Equal(0, res[skull]);
            // Every count on the right must be matched. 50/30 is exactly the stock, while one over
            // on either side fails. An entry the left holds at 0 fails against 1 but passes
            // against 0, and an empty list is always covered.
            Assert.True(res >= List(50, 30));
            Assert.False(res >= List(50, 31));
            Assert.False(res >= List(51, 0));
            Assert.False(res >= new ResourceList(skull, 1));
            Assert.True(res >= new ResourceList(skull, 0));
            Assert.True(res >= new ResourceList());
            // <= mirrors >= with the sides swapped.
            Assert.True(List(10, 30) <= res);
            Assert.False(List(10, 31) <= res);
        }

        [Fact]
        public void EnoughAndConsiderPricePaysOnlyWhenAllIsThere()
        {
            Play.Level();
            CLevelController level = CLevelController.Instance;
            // A price the stock cannot cover returns false and leaves both counts untouched. A
            // price it can cover is taken in full, e.g. 50-10=40 and 30-30=0, and the panel text
            // shows the new amount.
            Assert.False(level.EnoughAndConsiderPrice(List(10, 31)));
            Assert.Equal(50, level.resource[Base(0)]);
            Assert.Equal(30, level.resource[Base(1)]);
            Assert.True(level.EnoughAndConsiderPrice(List(10, 30)));
            Assert.Equal(40, level.resource[Base(0)]);
            Assert.Equal(0, level.resource[Base(1)]);
            Assert.Equal("40", Play.Get<Text>("canvas/resource_panel/food_text").text);

            // After the key press the item in the first inventory slot is held in the same
            // resource list at 50, so paying 20 of it leaves 30 and updates the slot's text.
            Play.Do("key Alpha5");
            Sprite sword = Play.Get<Image>("canvas/inventory_panel/item_icon0").sprite;
            Assert.True(level.EnoughAndConsiderPrice(new ResourceList(sword, 20)));
            Assert.Equal(30, level.resource[sword]);
            Assert.Equal("30", Play.Get<Text>("canvas/inventory_panel/item_text0").text);
        }

        [Fact]
        public void HiddenResourcesAreCountedButNotStocked()
        {
            Play.Level();
            CLevelController level = CLevelController.Instance;
            Sprite skull = Play.Get<SpriteRenderer>("Skeleton(Clone)").sprite;
            // AddResource stocks only the visible part of an income: 5 food raises 50 to 55 while
            // the skull stays at 0. AddHidenResources then adds the skull but not the food again.
            // all_level_resource ends at 5 and 1, so the income is counted once.
            ResourceList income = new ResourceList(Base(0), 5);
            income.AddResource(skull, 1);
            level.AddResource(income);
            Assert.Equal(55, level.resource[Base(0)]);
            Assert.Equal(0, level.resource[skull]);
            level.AddHidenResources(income);
            Assert.Equal(55, level.resource[Base(0)]);
            Assert.Equal(1, level.resource[skull]);
            Assert.Equal(5, level.all_level_resource[Base(0)]);
            Assert.Equal(1, level.all_level_resource[skull]);
        }

        [Fact]
        public void ProfileBonusesChangeWorkTimesAndEnemies()
        {
            // Three profile bonuses change the configured work times and enemy speeds at level
            // start; float values that are not exact are compared to three digits.
            ResultRulesTests.Level("bonus1_=1", "bonus5_=1", "bonus2_=1");
            Assert.Equal(4f, Play.Get<CUniversalObject>("food_field").config.getStageByName("cooldown").WorkTime);
            Assert.Equal(4f, Play.Get<CUniversalObject>("food_field").config.getStageByName("field").WorkTime);
            Assert.Equal(10f, Play.Get<CUniversalObject>("lake_altar").config.getStageByName("active_stage").WorkTime);
            Assert.Equal(7.2f, Play.Get<YankeeBuilding>("mill").work_timer, 3);
            Assert.Equal(8f, Play.Get<YankeeBuilding>("lumbercamp").work_timer);
            Assert.Equal(0.9f, Play.Get<CEnemy>("Skeleton(Clone)").speed, 3);
            Assert.Equal(0.6f, Play.Get<CEnemy>("green_boss(Clone)").speed, 3);
        }

        [Fact]
        public void ClickOnAFullyOrderedObjectTakesAndOrdersNothing()
        {
            Play.Level();
            // The fourth tower click comes once its orders are full, and the long wait lets the
            // work finish so its marker state reads 0. The second road_blocker click likewise must
            // not be charged, which the food total of 40 checks.
            Play.Do("click tower", "click tower", "click tower", "wait 1", "click tower", "wait 12");
            Assert.Equal(0, Play.Get<CUniversalObject>("tower").getVMarkerState());
            Play.Do("click road_blocker", "wait 0.5", "click road_blocker", "wait 0.1");
            Assert.Equal(1, Play.Get<CUniversalObject>("road_blocker").getVMarkerState());
            Assert.Equal(40, CLevelController.Instance.resource.getValue("food"));
        }

        [Fact]
        public void BrokenTowerCostsItsPriceAgain()
        {
            Play.Level();
            // The click on tower after the altar and Alpha3 must charge its gold price again,
            // leaving 40 gold.
            Play.Do("click tower", "click tower", "click tower", "wait 12", "click fougas_altar", "wait 10", "key Alpha3", "click tower", "wait 0.1");
            Assert.Equal(40, CLevelController.Instance.resource.getValue("gold"));
        }

        [Fact]
        public void WorkerBringsItsBagHomeBeforeItsNextOrder()
        {
            Play.Level();
            // Three gold mine orders over 40 seconds must end at 60 gold. That total holds only if
            // each worker delivers what it carries before taking its next order.
            Play.Do("click gold_mine", "click gold_mine", "click gold_mine", "wait 40");
            Assert.Equal(60, CLevelController.Instance.resource.getValue("gold"));
        }
    }
}
