/*
 * Moves the character sideways on its Rigidbody2D, turns it by the sign of its X scale, and picks
 * up product objects, either found by a circle cast in front of it or passed in directly. A pickup
 * is refused while the game controller's used slot count has reached its maximum. Otherwise the
 * item is added to the controller's inventory and the Grab animator flag is set.
 * GrappedItemCollected later hides the held item, clears the flag and reports when the inventory
 * has become full.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class CharMovement : MonoBehaviour {

	public float speed;

	[SerializeField]
	public LayerMask grabbedItemMask;

	private Rigidbody2D rigBody2D;
	private BoxCollider2D boxCol;

	private Animator animator;
	private int lookDirection;
	private bool grabMode;
	private ProductObject grabbedItem;


	// Use this for initialization
	void Start () {
		rigBody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		boxCol = GetComponent<BoxCollider2D>();
	}

	/// <summary>
	/// Any positive value faces right (scale 1), any negative value faces left (scale -1), and zero
	/// keeps the last facing. Each call moves by horDirection times speed with no frame-time
	/// scaling, so 0.5 with speed 4 moves 2 units.
	/// </summary>
	public void Move(float horDirection){
		if(horDirection > 0){
			transform.localScale = Vector3.one;
		} else if(horDirection < 0){
			transform.localScale = new Vector3(-1f, 1f, 1f);
		}

		animator.SetBool("Movement", horDirection != 0);
		rigBody2D.MovePosition(rigBody2D.position + Vector2.right * (horDirection * speed));
	}

	public void Grab(){
		// Grabbing is refused once UsedItemSlotCount reaches MaxSlotCount.
		if(GameController.instance.UsedItemSlotCount >= GameController.instance.MaxSlotCount)
		{
			Debug.Log("Inventory is full");
			return;
		}

		// X scale is only ever 1 or -1, so the radius-2 circle is swept 1 unit in the facing
		// direction.
		RaycastHit2D hit = Physics2D.CircleCast(rigBody2D.position, 2f, Vector2.right * transform.localScale.x, 1f, grabbedItemMask);
		if(hit){
			grabbedItem = hit.transform.gameObject.GetComponent<ProductObject>();

			if(grabbedItem == null){
				return;
			}

            if(grabbedItem.Data == null){
                return;
            }

			GameController.instance.UpdateInventory(grabbedItem);

			grabMode = true;
			animator.SetBool("Grab", grabMode);
		}
	}

	public void GrabItem(ProductObject grabbedItemProductObject){
        if(GameController.instance.UsedItemSlotCount >= GameController.instance.MaxSlotCount){
            GameController.instance.InvetoryIsFull();
            return;
        }
        
        grabbedItem = grabbedItemProductObject;

        if(grabbedItemProductObject == null){
            return;
        }

        if(grabbedItemProductObject.Data == null){
            return;
        }

        GameController.instance.UpdateInventory(grabbedItemProductObject);

        grabMode = true;
        animator.SetBool("Grab", grabMode);
    }

	public void GrappedItemCollected(){
		if(grabbedItem != null){
			grabbedItem.gameObject.SetActive(false);
			grabbedItem = null;
		}

		grabMode = false;
		animator.SetBool("Grab", grabMode);

        if(GameController.instance.UsedItemSlotCount >= GameController.instance.MaxSlotCount){
            GameController.instance.InvetoryIsFull();
        }
	}
}
