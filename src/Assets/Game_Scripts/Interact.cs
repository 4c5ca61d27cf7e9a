/*
 * Handles mouse and keyboard input on one card: a double left click flips it through the animator,
 * a double right click sets it upright, Shift with a held button rotates it slowly, and Ctrl with
 * a click turns it by 90 degrees. The public input methods read Input state, so they act only when
 * called during the frames the keys or buttons are down. Update clears click counts after a short
 * window. canInteract blocks these input methods but not JustFlip or JustFlipBack.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Interact : MonoBehaviour
{
    private const string ROTATE_TO_FRONT = "RotateToFront";
    private const string ROTATE_TO_BACK = "RotateToBack";

    private int clickCount;
    private int rightClickCount;

    [SerializeField]
    private Animator animator;

    [SerializeField]
    private SortingGroup sortingGroup;

    /// <summary>
    /// Cards start with isOnBack true; ResetCardStats toggles it on every flip.
    /// </summary>
    private bool isOnBack = true;

    private bool canInteract = true;

    /// <summary>
    /// One 0.2 second window timer is shared by the left and right click counters.
    /// </summary>
    private float amountToWaitUntilRefresh = 0.2f;
    private float amountToWaitUntilRefreshMax = 0.2f;

    private void OnMouseUp()
    {
        // Rotation methods switch the animator off so it does not override the manual rotation;
        // releasing the mouse switches it back on.
        animator.enabled = true;
    }

    public void Flip()
    {
        if(!canInteract)
        {
            return;
        }
        if(Input.GetMouseButtonDown(0))
        {
            clickCount++;
            // ResetCardStats toggles isOnBack before the test, so the branch uses the new value:
            // from the default true, the first double click sets it false and plays RotateToBack.
            if (clickCount == 2)
            {
                ResetCardStats();
                if (isOnBack)
                {
                    animator.Play(ROTATE_TO_FRONT);
                }
                else
                {
                    animator.Play(ROTATE_TO_BACK);
                }
            }
        }
    }

    public void JustFlip()
    {
        ResetCardStats();
        if (isOnBack)
        {
            animator.Play(ROTATE_TO_FRONT);
        }
        else
        {
            animator.Play(ROTATE_TO_BACK);
        }
    }

    public void JustFlipBack()
    {
        ResetCardStats();
        // After the toggle, isOnBack is forced to true and RotateToFront plays whatever the
        // previous state.
        isOnBack = true;
        animator.Play(ROTATE_TO_FRONT);
    }
    public void UpRight()
    {
        if (!canInteract)
        {
            return;
        }
        if (Input.GetMouseButtonDown(1))
        {
            rightClickCount++;
            if (rightClickCount == 2)
            {
                UpRightPos();
            }
        }
    }

    public void RotateSlowly()
    {
        if (!canInteract)
        {
            return;
        }
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            // Each frame slerps a deltaTime fraction toward a rotation 30 degrees further, about
            // 30 degrees per second; the return keeps the right-button branch from also running.
            if (Input.GetMouseButton(0))
            {
                animator.enabled = false;
                var rot = transform.rotation;
                rot *= Quaternion.Euler(0f, 0f, 30f);
                this.transform.rotation = Quaternion.Slerp(transform.rotation, rot, 1 * Time.deltaTime);
                return;
            }
        }
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetMouseButton(1))
            {
                animator.enabled = false;
                var rot = transform.rotation;
                rot *= Quaternion.Euler(0f, 0f, -30f);
                this.transform.rotation = Quaternion.Slerp(transform.rotation, rot, 1 * Time.deltaTime);
            }
        }
    }
    public void Rotate90()
    {
        if (!canInteract)
        {
            return;
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            // Unlike RotateSlowly, each press turns the card a full 90 degrees at once.
            if (Input.GetMouseButtonDown(0))
            {
                animator.enabled = false;
                var rot = transform.rotation;
                rot *= Quaternion.Euler(0f, 0f, 90f);
                this.transform.rotation = rot;
                return;
            }
        }
        if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (Input.GetMouseButtonDown(1))
            {
                animator.enabled = false;
                var rot = transform.rotation;
                rot *= Quaternion.Euler(0f, 0f, -90f);
                this.transform.rotation = rot;
            }
        }
    }

    private void Update()
    {
        // Example: after one click the timer runs down from 0.2; once below zero the count clears,
        // so a second click must come within about 0.2 seconds. If both counters are set, the
        // shared timer drops twice per frame.
        if (clickCount > 0)
        {
            amountToWaitUntilRefresh -= Time.deltaTime;
            if (amountToWaitUntilRefresh < 0)
            {
                clickCount = 0;
                amountToWaitUntilRefresh = amountToWaitUntilRefreshMax;
            }
        }
        if (rightClickCount > 0)
        {
            amountToWaitUntilRefresh -= Time.deltaTime;
            if (amountToWaitUntilRefresh < 0)
            {
                rightClickCount = 0;
                amountToWaitUntilRefresh = amountToWaitUntilRefreshMax;
            }  
        }
    }
    private void ResetCardStats()
    {
        clickCount = 0;
        isOnBack = !isOnBack;
    }
    public void DisableCanInteract()
    {
        canInteract = false;
    }
    public void EnableCanInteract()
    {
        canInteract = true;
    }

    private void UpRightPos()
    {
        if (isOnBack)
        {
            transform.rotation = Quaternion.identity;
        }
        else
        {
            transform.rotation = new Quaternion(0f, 180f, 0f, 0f);
        }
        // Clears the right-click count so a third right click does not repeat the action.
        rightClickCount = 0;
    }
}
