/// <summary>
/// Supplies the per-update chance that an alligator spawns, which LevelManager.Update compares
/// against a random draw. The chance is zero in Baby mode or once live alligators reach the cap,
/// 0.9 in Tutorial, and 0.006 otherwise. The cap comes from the tutorial step or from the current
/// level.
/// </summary>
public class AlligatorSpawn : ISpawnProbability {

   LevelManager _levelManager;
   
   public AlligatorSpawn (LevelManager levelManager) {
      
      _levelManager = levelManager;

   }

   #region ISpawnProbability implementation
   public float CalculateSpawnProbability () {
   
      if(GameManager.GameModeType == GameModeType.Baby || GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.Alligator) >= MaxObjectsInLevel) {

         return 0;

      } else if(GameManager.GameModeType == GameModeType.Tutorial) {

         return 0.9f;

      } else {

         return 0.006f;

      }

   }
   #endregion
   
   int MaxObjectsInLevel {
      get {
         
         if(GameManager.GameModeType == GameModeType.Tutorial) {

            // Only the two alligator tutorial steps allow one alligator; every other tutorial step
            // allows none.
            if(GameManager.Tutorial.State == Tutorial.TutorialState.Alligator || GameManager.Tutorial.State == Tutorial.TutorialState.DieByAlligator) {

               return 1;

            } else {

               return 0;

            }

         }

         // Outside the tutorial the cap steps with level: 0 below 10, 1 for levels 10 to 29 and 2
         // from 30, so no alligator appears before level 10.
         if(_levelManager.CurrentLevel >= 30) {
            
            return 2;
            
         } else if(_levelManager.CurrentLevel >= 10) {
            
            return 1;
            
         } else  {
            
            return 0;
            
         }
         
      }
   }
}
