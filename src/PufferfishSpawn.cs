/*
 * Gives LevelManager the per-update chance of spawning a pufferfish. The chance is zero once the
 * live count reaches a cap that rises with level.
 */
using System;

public class PufferfishSpawn : ISpawnProbability {
   

   LevelManager _levelManager;

   public PufferfishSpawn (LevelManager levelManager) {

      _levelManager = levelManager;

   }

   #region ISpawnProbability implementation
   public float CalculateSpawnProbability () {

      if(GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.Pufferfish) >= MaxObjectsInLevel) {

         return 0;

      }

      if(GameManager.GameModeType == GameModeType.Tutorial) {

         return 0.9f;

      }

      // The rate steps up by 0.005 every seven levels: level 14 gives 0.02 + 0.01 = 0.03.
      return 0.02f + 0.005f * (_levelManager.CurrentLevel / 7);

   }
   #endregion
 
   int MaxObjectsInLevel {
      get {
         
         if(GameManager.GameModeType == GameModeType.Tutorial) {

            if(GameManager.Tutorial.State == Tutorial.TutorialState.Pufferfish) {

               // The Pufferfish tutorial step allows twice the normal maximum; other tutorial
               // steps allow none.
               return Constants.MaxPufferfishSpawn * 2;

            } else {

               return 0;

            }
         }
         
         // One pufferfish is allowed below level 7, plus one more every seven levels, up to
         // Constants.MaxPufferfishSpawn.
         return Math.Min(Constants.MaxPufferfishSpawn,1 + _levelManager.CurrentLevel / 7);
         
      }
   }
   
   
}
