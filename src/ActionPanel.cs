/*
 * Shows the move and stay buttons while no action is done, or only the cancel button once one is,
 * and stores that state in doneAction.
 */
using UnityEngine;

public class ActionPanel : MonoBehaviour
{
    public GameObject moveActionButton;
    public GameObject stayActionButton;
    public GameObject cancelActionbutton;

    public bool doneAction;

    private void Start()
    {
        cancelActionbutton.SetActive(false);
    }

    public void DoneAction(bool _doneAction)
    {
        moveActionButton.SetActive(!_doneAction);
        stayActionButton.SetActive(!_doneAction);
        cancelActionbutton.SetActive(_doneAction);
        doneAction = _doneAction;
    }
}
