using UnityEngine;

/// <summary>
/// Runs the tutorial as a sequence of steps: Spots, Jaburus, Hawks, Pufferfish, Alligator and
/// DieByAlligator. Each step is moved on by counters or by kill events that Scores passes in while
/// the game is in tutorial mode. In the first step a lilypad spot sprite is moved through four
/// fixed places. Desc gives the text for the current step. Reset must run first to set the counters
/// and create the spot sprite.
/// </summary>
public class Tutorial
{
	public enum TutorialState
	{
		Spots,
		Jaburus,
		Hawks,
		Pufferfish,
		Alligator,
		DieByAlligator
	}
	

	
	private int _spots, _jaburusKilled;
	private GameManager _gameManager;	
	
	private PackedSprite _lilypadSpotSprite;
	public Tutorial(GameManager gameManager)
	{
		_gameManager = gameManager;
	}
	
	#region Properties
	public TutorialState State
	{
		get;
		private set;
	}
	#endregion
	
	public void Reset()
	{
		_spots = 0;
		State = TutorialState.Spots;
		// Creates the spot sprite when there is none and puts it at the first place.
		ChangeSpotPosition();
		
		_jaburusKilled = 0;
	}
	
	public void DisableSpots()
	{
		// The sprite is taken out of the sprite manager before its object is destroyed.
		if (_lilypadSpotSprite != null)
		{
			GameManager.SpriteManager.RemoveSprite(_lilypadSpotSprite);
			Object.Destroy(_lilypadSpotSprite.gameObject);
			_lilypadSpotSprite = null;
		}
	}
	
	public void AddSpot()
	{
		_spots++;
		ChangeSpotPosition();
		
		// The fourth spot moves the tutorial to Jaburus and removes the spot sprite; the switch
		// below has no case for 4, so the sprite does not move first.
		if (_spots == 4 && State == TutorialState.Spots)
		{
			State = TutorialState.Jaburus;
			
			DisableSpots();
		}
	}
	
	private void ChangeSpotPosition()
	{
		if (_lilypadSpotSprite == null)
		{
			// The new sprite is marked Managed and registered with the sprite manager, which
			// DisableSpots undoes.
			_lilypadSpotSprite = _gameManager.CreateLilypadSpot();
			_lilypadSpotSprite.Managed = true;
			
			GameManager.SpriteManager.AddSprite(_lilypadSpotSprite);
		}
		
		switch(_spots)
		{
		case 0:
			// The four places alternate between the left and right edges and between the upper and
			// lower heights.
			_lilypadSpotSprite.transform.position = new Vector3 (-90.0f, 45.0f, 0.0f);
			break;
		case 1:
			_lilypadSpotSprite.transform.position = new Vector3 (90.0f, 12.0f, 0.0f);
			break;
		case 2:
			_lilypadSpotSprite.transform.position = new Vector3 (-90.0f, 12.0f, 0.0f);
			break;
		case 3:
			_lilypadSpotSprite.transform.position = new Vector3 (90.0f, 45.0f, 0.0f);
			break;
		}
	}
	
	public void AddJaburuKill()
	{
		// Jaburu kills are counted in every step, and only Reset clears the count.
		_jaburusKilled++;
		
		if (_jaburusKilled == 3 && State == TutorialState.Jaburus)
		{
			State = TutorialState.Hawks;
		}
	}
	
	public void AddHawkKill()
	{
		if (State == TutorialState.Hawks)
		{
			State = TutorialState.Pufferfish;
			// Advancing to Pufferfish sends the same tip three times.
			GameManager.Mail.SendMail(GameManager.TipManager.EatBugToGetInvencibility);
			GameManager.Mail.SendMail(GameManager.TipManager.EatBugToGetInvencibility);
			GameManager.Mail.SendMail(GameManager.TipManager.EatBugToGetInvencibility);
		}
	}
	
	public void AddPufferfishKill()
	{
		if (State == TutorialState.Pufferfish)
		{
			State = TutorialState.Alligator;
		}
	}
	
	public void AddAlligatorKill()
	{
		if (State == TutorialState.Alligator)
		{
			State = TutorialState.DieByAlligator;
		}
	}
	
	#region Strings
	public string Desc {
		get {
			
			switch (State)
			{
			case TutorialState.Spots:
				// The first two steps put their running counts into the text; the other steps use
				// fixed text.
				return string.Format(Strings.Get(StringsKeys.TutorialDesc00), _spots);
			case TutorialState.Jaburus:
				return string.Format(Strings.Get(StringsKeys.TutorialDesc01), _jaburusKilled);
			case TutorialState.Hawks:
				return Strings.Get(StringsKeys.TutorialDesc02);
			case TutorialState.Pufferfish:				
				return Strings.Get(StringsKeys.TutorialDesc03);
			case TutorialState.Alligator:
				return Strings.Get(StringsKeys.TutorialDesc04);
			case TutorialState.DieByAlligator:
				return Strings.Get(StringsKeys.TutorialDesc05);
			default:
				// Any value outside the enum gives an empty string.
				return string.Empty;
			}
		}
	}
	#endregion

}
