/*
 * Drives an animated tutorial cursor as a singleton that CursorCommand objects call. Each public
 * method wraps one coroutine and starts it through OnStartBehaviour, which first stops any running
 * one, so a new command always interrupts the current step. Most coroutines wait, act, wait again,
 * then hand off to nextCommand only while TutorialManager.instance.isEnabled is true, which is how
 * a chain of commands keeps playing and stops once the tutorial is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialCursor : MonoBehaviour
{

    Animator anim;
    public static TutorialCursor instance;

    private void Awake()
    {
        instance = this;

        anim = GetComponent<Animator>();
    }

    public void MoveTo(Transform target, float speed, float waitAfter, CursorCommand nextCommand)
    {
        OnStartBehaviour(MoveToAnim(target, speed, waitAfter, nextCommand));
    }

    public void Teleport(Transform target, float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        OnStartBehaviour(TeleportAnim(target, waitBefore, waitAfter, nextCommand));
    }

    public void Click(float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        OnStartBehaviour(ClickAnim(waitBefore, waitAfter, nextCommand));
    }

    public void BeginDrag(float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        OnStartBehaviour(PlayAnim("Begin Drag", waitBefore, waitAfter, nextCommand));
    }

    public void ReleaseDrag(float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        OnStartBehaviour(PlayAnim("Release Drag", waitBefore, waitAfter, nextCommand));
    }

    public void PopIn(float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        OnStartBehaviour(PopInAnim(waitBefore, waitAfter, nextCommand));
    }

    public void PopOut(CursorCommand nextCommand)
    {
        OnStartBehaviour(PopOutAnim(nextCommand));
    }

    void OnStartBehaviour(IEnumerator coroutine)
    {
        // Ends whatever behaviour is in progress, including a pending hand-off, so only one chain
        // runs at a time.
        StopAllCoroutines();
        StartCoroutine(coroutine);
    }

    IEnumerator PlayAnim(string animName, float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        yield return new WaitForSeconds(waitBefore);

        // The animation plays and the chain continues only if the tutorial is still on after the
        // first wait; otherwise the coroutine just ends.
        if (TutorialManager.instance.isEnabled)
        {
            anim.Play(animName);

            yield return new WaitForSeconds(waitAfter);

            nextCommand.StartBehaviour();
        }
        
    }

    IEnumerator MoveToAnim(Transform target, float speed, float waitAfter, CursorCommand nextCommand)
    {
        while (true)
        {
            // MoveTowards steps at most speed times the frame time, e.g. speed 500 at 0.02 s per
            // frame moves 10 units, and lands exactly on the target once within reach, so the
            // equality check ends the loop.
            transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
            if (transform.position == target.position)
                break;

            yield return null;
        }

        yield return new WaitForSeconds(waitAfter);

        if (TutorialManager.instance.isEnabled)
        {
            nextCommand.StartBehaviour();
        }
    }

    IEnumerator TeleportAnim(Transform target, float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        yield return new WaitForSeconds(waitBefore);

        // Jumps straight to the target with no motion in between.
        transform.position = target.position;

        yield return new WaitForSeconds(waitAfter);

        if (TutorialManager.instance.isEnabled)
        {
            nextCommand.StartBehaviour();
        }
    }

    IEnumerator ClickAnim(float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        
        yield return new WaitForSeconds(waitBefore);

        if (TutorialManager.instance.isEnabled)
        {


        anim.Play("Click");

        yield return new WaitForSeconds(waitAfter);

            nextCommand.StartBehaviour();
        }
    }

    IEnumerator PopInAnim(float waitBefore, float waitAfter, CursorCommand nextCommand)
    {
        yield return new WaitForSeconds(waitBefore);

        // Unlike Click and PlayAnim, the pop plays even while the tutorial is off; only the
        // hand-off is gated.
        anim.Play("Pop");

        yield return new WaitForSeconds(waitAfter);

        if (TutorialManager.instance.isEnabled)
        {
            nextCommand.StartBehaviour();
        }
    }

    IEnumerator PopOutAnim(CursorCommand nextCommand)
    {
        // Fires a trigger rather than playing a state, then waits a fixed 0.7 s; nextCommand may
        // be null here to end a chain.
        anim.SetTrigger("PopOut");

        yield return new WaitForSeconds(0.7f);

        if (TutorialManager.instance.isEnabled && nextCommand != null)
        {
            nextCommand.StartBehaviour();
        }
    }
}
