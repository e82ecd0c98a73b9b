using _IxneNia.Scripts.Attributes;
using _IxneNia.Scripts.CameraSystem;
using IxneNia.Scripts.AI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AiTests
    {
        /// <summary>Adds named conditions to the AIController of its first child, as CameraManager does.</summary>
        public class ConditionOwner : MonoBehaviour
        {
            public string Log = "";
            public bool Game;
            private bool GameCondition() => Game;
            private bool BonusCondition() => !Game;
            [AIMethod] private void GameStateEnter() => Log += "game ";
            [AIMethod] private void BonusStateEnter() => Log += "bonus ";
            [AIMethod] private void BonusStateExit() => Log += "/bonus ";

            private void Awake()
            {
                var ai = transform.GetChild(0).GetComponent<AIController>();
                ai.Conditions.Add(new AIController.AICondition(GameCondition, "CameraGame", CameraStateHelper.Game));
                ai.Conditions.Add(new AIController.AICondition(BonusCondition, "CameraBonus", CameraStateHelper.Bonus));
            }
        }

        [Fact]
        public void NamedConditionsDriveTheStatesOfTheirOwnersHooks()
        {
            Engine.Reset();
            ConditionOwner owner = null;
            Engine.BuildScene(() =>
            {
                owner = new GameObject("Camera").AddComponent<ConditionOwner>();
                new GameObject("AI", typeof(AIController)).transform.SetParent(owner.transform);
            });
            Engine.RunFrames(2);
            owner.Game = true;
            Engine.RunFrames(2);
            Assert.Equal("bonus /bonus game ", owner.Log);
            Assert.Equal(0, Engine.ErrorCount);
        }
    }
}
