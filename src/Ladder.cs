using UnityEngine;

/// <summary>
/// Trigger that marks the character as touching a ladder and ends climbing once it rises above the
/// top.
/// </summary>
public class Ladder : MonoBehaviour
{
	public GameObject ladderPlatform;
	public string Name;
    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Only a MainCharacter that also has a Controller is affected.
        MainCharacter character = collider.GetComponent<MainCharacter>();
        if (character == null)
        {
            return;
        }

        // if the object has no controller we exit
        Controller controller = collider.GetComponent<Controller>();
        if (controller == null)
        {
            return;
        }

        character.BehaviorState.LadderColliding = true;
    }
    /// <summary>
    /// On trigger stay2D, we keep a climbing character aligned on the ladder and stop the climb once it is above the ladder
    /// </summary>
    /// <param name="collider">what gets hit.</param>
    protected virtual void OnTriggerStay2D(Collider2D collider)
    {
        // if the object is not the character we exit
        MainCharacter character = collider.GetComponent<MainCharacter>();
        if (character == null)
        {
            return;
        }

        // if the object has no controller we exit
        Controller controller = collider.GetComponent<Controller>();
        if (controller == null)
        {
            return;
        }

        character.BehaviorState.LadderColliding = true;
        if (character.BehaviorState.LadderClimbing)
        {
            // On a tree, pole or tree transfer, hold 0.4 units to the side the character faces
            // instead of centring.
            if (character.TreeColliding || character.PoleColliding || character.TreeTransferColliding)
            {
                if (character.transform.localScale.x > 0f)
                {
                    controller.transform.position = new Vector2(transform.position.x + 0.4f, controller.transform.position.y);
                }
                else
                {
                    controller.transform.position = new Vector2(transform.position.x - 0.4f, controller.transform.position.y);
                }
            }
            else
            if (!character.LadderNetColliding)
            {
                controller.transform.position = new Vector2(transform.position.x, controller.transform.position.y);
            }
        }

        // With ladderPlatform set its y is the top; otherwise the top of this BoxCollider2D is.
        if (ladderPlatform != null)
        {
			// Once the character's bottom is above the top, stop climbing and turn collisions back
			// on so it can stand there.
			if (ladderPlatform.transform.position.y < controller.BottomPosition.y)
			{
				character.BehaviorState.LadderClimbing = false;
				character.BehaviorState.CanMoveFreely = true;
				character.BehaviorState.LadderClimbingSpeed = 0f;
				controller.CollisionsOn();
			}
        }
        else
        {
            if ((this.gameObject.GetComponent<BoxCollider2D>()).bounds.max.y < controller.BottomPosition.y)
            {
				character.BehaviorState.LadderClimbing = false;
				character.BehaviorState.CanMoveFreely = true;
				character.BehaviorState.LadderClimbingSpeed = 0f;
				controller.CollisionsOn();
            }
        }
    }
    /// <summary>
    /// OnTriggerExit2D, we disengage ladder mode if needed
    /// </summary>
    /// <param name="collider">colider.</param>
    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        MainCharacter character = collider.GetComponent<MainCharacter>();
        if (character == null)
        {
            return;
        }

        // if the object has no controller we exit
        Controller controller = collider.GetComponent<Controller>();
        if (controller == null)
        {
            return;
        }

        // Leaving the trigger always ends climbing, even partway up.
        character.BehaviorState.LadderColliding = false;
		character.BehaviorState.LadderClimbing = false;
		character.BehaviorState.CanMoveFreely = true;
    }
}
