/*
 * Trigger volume on an alligator's head, calling back into the parent Alligator_Unity. When a
 * non-invincible frog's small lilypad collider enters, the alligator picks it, the lilypad is
 * destroyed, and the frog is sent toward the head's center. While the frog is in GoingToAlligator,
 * touching it makes the alligator bite. Both handlers do nothing during the tutorial's alligator
 * step.
 */
using UnityEngine;

public class AlligatorHead_Unity : MonoBehaviour
{
	private Alligator_Unity _alligator;
	
    void Start()
	{
	}

	void Update()
	{	
	}

	private EnemyStateType State { get; set; }

	void OnTriggerEnter(Collider otherCollider)
	{
		if (_alligator == null)
		{
			// The parent alligator is looked up on the first trigger and then cached.
			_alligator = transform.parent.GetComponent<Alligator_Unity>();
		}

		if (_alligator.State == EnemyStateType.Dead) return;
		if (GameManager.GameModeType == GameModeType.Tutorial && GameManager.Tutorial.State == Tutorial.TutorialState.Alligator) return;

		if (GameManager.Frog.State != FrogStateType.Invencible && otherCollider.tag == "LilypadSmallCollider")
		{
			_alligator.PickLilypad();
			GameManager.Lilypad.DestroyByAlligator();
			GameManager.Frog.GoingToAlligator(collider.bounds.center);
		}
		
		if (GameManager.Frog.State == FrogStateType.GoingToAlligator)
		{
			if (otherCollider.tag == "Frog")
			{
				_alligator.Bite();
			}
		}
	}

	/// <summary>
	/// This repeats the bite check every physics step, so a frog already inside the head when its
	/// state becomes GoingToAlligator is still bitten.
	/// </summary>
	void OnTriggerStay(Collider otherCollider)
	{
		if (GameManager.GameModeType == GameModeType.Tutorial && GameManager.Tutorial.State == Tutorial.TutorialState.Alligator) return;

		if (GameManager.Frog.State == FrogStateType.GoingToAlligator)
		{
			if (otherCollider.tag == "Frog")
			{
				transform.parent.GetComponent<Alligator_Unity>().Bite();
			}
		}
	}
}
