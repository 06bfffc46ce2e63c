/// <summary>
/// Gives a 0.0003 per-update chance of a soccer ball, only from level 4 and outside Baby mode. It
/// also requires GameManager.ShowedSoccerBall to be false; SoccerBall_Unity.Activate sets that
/// flag, so no further ball spawns unless something clears it.
/// </summary>
public class SoccerBallSpawn : ISpawnProbability {


   #region ISpawnProbability implementation
   public float CalculateSpawnProbability ()
   {

      if(GameManager.ShowedSoccerBall || GameManager.LevelManager.CurrentLevel < 4 ||GameManager.GameModeType == GameModeType.Baby || GameManager.ReusableObjectsFactory.GetLiveNumberOfObjects(ReusableObjectType.SoccerBall) >= MaxObjectsInLevel) {
      
         return 0;
   
      }
      
      return 0.0003f;

   }
   #endregion

   int MaxObjectsInLevel {
      get {
         return 1;
      }
   }
}
