/*
 * Gives LevelManager the per-update chance of spawning a bird, bounded by a level-based maximum of
 * live birds.
 */
using System;

public class BirdSpawn : ISpawnProbability {

   LevelManager _levelManager;
   
   public BirdSpawn (LevelManager levelManager) {
      
      _levelManager = levelManager;
      
   }

   #region ISpawnProbability implementation
   public float CalculateSpawnProbability () {
   
      int liveObjs = GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.Bird);

      if(liveObjs >= MaxObjectsInLevel) {

         return 0;

      }

      // Below a minimum of CurrentLevel/8+1 live birds (integer division, so 1 through level 7 and
      // 2 from level 8), a bird spawns on every update.
      if(liveObjs < (_levelManager.CurrentLevel / 8 + 1)) {

         return 1;

      }

      // Otherwise the chance grows by 0.005 every three levels: level 9 gives 0.03 + 0.005*3 =
      // 0.045.
      return  0.03f + 0.005f * (_levelManager.CurrentLevel / 3);

   }
   #endregion
   
   int MaxObjectsInLevel {
      get {

         if(GameManager.GameModeType == GameModeType.Tutorial) {

            if(GameManager.Tutorial.State == Tutorial.TutorialState.Jaburus) {

               return 2;

            } else {

               return 0;

            }

         }

         // The cap is 2 + level/6, limited to Constants.MaxBirdsNumber.
         return Math.Min(Constants.MaxBirdsNumber,2 + _levelManager.CurrentLevel / 6);
         
      }
   }
   
   
}
