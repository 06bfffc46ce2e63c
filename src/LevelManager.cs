/*
 * Tracks the game level from elapsed time. On each Update it rolls every registered spawn rule
 * against a random number and activates a pooled object for each roll that passes. The rules are
 * built lazily, and most of them receive this manager so they can read CurrentLevel.
 */
using System;
using System.Collections.Generic;
using FrozenFramework.ReusableObject;

public class LevelManager {

   IDictionary<ReusableObjectType,ISpawnProbability> _spawnProbabilities;
   
   Random _rnd = new Random();
   
   int _startLevel = 1;

   public LevelManager () {

      Reset();

   }
   

   IDictionary<ReusableObjectType,ISpawnProbability> SpawnProbabilities {
      get {
         
         // Built on first use rather than in the constructor; every rule except SoccerBallSpawn is
         // handed this instance.
         if(_spawnProbabilities == null) {
            
            _spawnProbabilities = new Dictionary<ReusableObjectType, ISpawnProbability>();
            _spawnProbabilities.Add(ReusableObjectType.Bird, new BirdSpawn(this));
            _spawnProbabilities.Add(ReusableObjectType.Bug, new BugSpawn(this));
            _spawnProbabilities.Add(ReusableObjectType.Alligator, new AlligatorSpawn(this));
            _spawnProbabilities.Add(ReusableObjectType.Eagle, new EagleSpawn(this));
            _spawnProbabilities.Add(ReusableObjectType.Hourglass, new HourglassSpawn(this));
            _spawnProbabilities.Add(ReusableObjectType.Pufferfish, new PufferfishSpawn(this));
            _spawnProbabilities.Add(ReusableObjectType.SoccerBall, new SoccerBallSpawn ());
         }
         
         return _spawnProbabilities;
         
      }
   }

   public int CurrentLevel {get; private set;}
   public float GameTime {get; private set;}

   public void Reset () {

      // Hard mode starts ten levels ahead and stays ahead, because _startLevel is the base for the
      // time-derived level in Update.
      if(GameManager.GameModeType == GameModeType.Hard) {

         CurrentLevel = 10;

         _startLevel = 10;

      } else {

         CurrentLevel = 1;
  
         _startLevel = 1;

      }

      GameTime = 0;
      
   }

   public void Update (float dt) {

      GameTime += dt;

      // In Tutorial the level stays frozen, but the spawn rules below still run.
      if(GameManager.GameModeType != GameModeType.Tutorial) {

         // One level per ten seconds of GameTime: starting at 1, 25 s gives 1 + 2 = 3.
         int tempLevel = _startLevel + (int)GameTime / 10;

         if(tempLevel != CurrentLevel) {

            CurrentLevel = tempLevel;
            
            // Scores receives CurrentLevel minus one, while AchievementManager receives the level
            // itself.
            GameManager.Scores.ChangedLevel(CurrentLevel - 1);
            GameManager.AchievementManager.ChangedLevel(CurrentLevel);

         }

      }

      foreach(KeyValuePair<ReusableObjectType,ISpawnProbability> spawnProb in SpawnProbabilities) {
         
         // Each rule is rolled independently, so several types may spawn in one update. A returned
         // 0 never passes and a returned 1 always passes, since NextDouble lies in [0,1).
         if(_rnd.NextDouble() < spawnProb.Value.CalculateSpawnProbability()) {
            
            IReusableObject<ReusableObjectType> obj = GameManager.ReusableObjectsFactory.RiseReusableObject(spawnProb.Key);
            
            obj.Activate();
            
         }

      }
      
   }


}
