/*
 * Gives LevelManager the per-update chance of spawning an eagle. The live-eagle cap is checked
 * before the tutorial rate and the level-based rates.
 */
using System;

public class EagleSpawn : ISpawnProbability {
   
   LevelManager _levelManager;
   
   public EagleSpawn (LevelManager levelManager) {
      
      _levelManager = levelManager;
      
   }
   
   #region ISpawnProbability implementation
   public float CalculateSpawnProbability () {
      
      int liveObjs = GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.Eagle);

      if(liveObjs >= MaxObjectsInLevel) {
         
         return 0;
         
      }

      if(GameManager.GameModeType == GameModeType.Tutorial) {

         return 0.9f;

      }

      // While fewer eagles are live than CurrentLevel/15 (integer division), the rate jumps to
      // 0.08 to fill that quota. Below level 15 this is never true.
      if(liveObjs < _levelManager.CurrentLevel / 15) {

         return 0.08f;

      } else {

         // Float division makes the rate rise smoothly: level 20 gives 0.007 * 2 = 0.014.
         return 0.007f * (1 + _levelManager.CurrentLevel / 20.0f);

      }
      
   }
   #endregion
   
   int MaxObjectsInLevel {
      get {

         if(GameManager.GameModeType == GameModeType.Tutorial) {

            if(GameManager.Tutorial.State == Tutorial.TutorialState.Hawks) {

               return 1;

            } else {

               return 0;

            }


         }

         // The cap is level/6, so no eagles appear before level 6 outside the tutorial.
         return Math.Min(Constants.MaxEaglesNumber,_levelManager.CurrentLevel / 6);     
      }
   }
}
