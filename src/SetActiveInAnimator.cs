/*
 * Start shows the target object when doesPop is false and hides it when true. GameObjectSetActive
 * takes an int and treats any nonzero value as active.
 */
using UnityEngine;


[DefaultExecutionOrder(1000000)]
public class SetActiveInAnimator : MonoBehaviour
{
    [SerializeField] private GameObject theGameObject;
    [SerializeField] private bool doesPop;

    private void Start()
    {
        InitalSetActive(doesPop);
    }

    public void InitalSetActive(bool doesPop)
    {
        if(!doesPop)
        {
            theGameObject.SetActive(true);
        }
        else
        {
            theGameObject.SetActive(false);
        }
    }

    public void GameObjectSetActive(int intValue)
    {
        theGameObject.SetActive(intValue != 0);
    }
}
