/*
 * Drives a swag instructions panel through its Animator. Show activates it, Hide sets the EndFlag
 * trigger, and Update destroys the object once the out state has finished.
 */
using UnityEngine;

public class UISwagIntroduction : MonoBehaviour
{

	public static UISwagIntroduction instance;

	public Animator animator;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
	}

	void Update()
	{

		if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.SwagInstructions_out"))
		{

			// A normalizedTime above 1 means the out clip has played through once.
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
			{
				if (!animator.IsInTransition(0))
				{
					animator.gameObject.SetActive(false);

					// Clears the static so it does not refer to a destroyed object.
					instance = null;
					Destroy(gameObject);
				}
			}

		}

	}

	public void Show()
	{
		animator.gameObject.SetActive(true);
	}

	public void Hide()
	{
		animator.SetTrigger("EndFlag");
	}

	public void NotifySwagClicked()
	{

	}
}
