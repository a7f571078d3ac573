/*
 * Runs a fortress-editing screen where clicks place or remove boxes on the battlefield using
 * building points. A click is cast first through the object named "Camera", and only if that ray
 * misses is it cast through Camera.main. Scene objects in boxList toggle their renderer and report
 * 1 or 0 to BattleFieldController.SetFortress. Clicks on placed fortress objects are matched back
 * to a box by their index in fortressList. Next and Prev send the nav agent to a box. The panels
 * slide out during the move and slide back in once the agent has no path and none pending. Clicks
 * are ignored while moving.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public partial class EditFieldController : MonoBehaviour
{
    public GameObject editBFLeftPanel;
    public GameObject editBFRightPanel;
    public GameObject editBFBottomLeftPanel;
    public GameObject editBFTopRightPanel;
    public UIImageButton nextBT;
    public UIImageButton prevBT;
    public UILabel buildingPointLB;
    public NavMeshAgent navMeshAgent;
    public GameObject boxFortressGroupObj;

    public GameObject towerBox;
    public GameObject trapBox;
    public GameObject barricadeBox;

    /// <summary>
    /// Index i here must match index i in BattleFieldController's fortressList, since
    /// UpdateSetFortress moves indices between the two lists.
    /// </summary>
    List<GameObject> boxList = new List<GameObject>();
    bool isMoving;

    [HideInInspector]
    public int maxBuildingPoint;
    [HideInInspector]
    public int currentBuildingPoint;

    /// <summary>
    /// NextBox and PrevBox do not bounds-check this. They rely on CheckCanUseButton disabling the
    /// buttons at the ends.
    /// </summary>
    int currentIndex;

    // Use this for initialization
    public virtual void Start()
    {
        SetupBox();
        editBFLeftPanel.SetActive(true);
        editBFRightPanel.SetActive(true);
        editBFBottomLeftPanel.SetActive(true);
        editBFTopRightPanel.SetActive(true);
        currentBuildingPoint = 0;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Arrival is "no path and none pending", so a freshly set destination still counts as
        // moving while its path is being calculated.
        if (isMoving)
        {
            if (!navMeshAgent.hasPath && !navMeshAgent.pathPending)
            {
                isMoving = false;
                MovePanelIn();
            }
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = ((Camera)GameObject.Find("Camera").GetComponent(typeof(Camera))).ScreenPointToRay(Input.mousePosition);

            RaycastHit hit = new RaycastHit();
            // Any hit on this first ray stops the click from reaching the scene.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                return;
            }
            else
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    Debug.Log(hit.collider.name);
                    // Accepts either the BoxFortress tag or a name containing Generator, EU1 or
                    // Fortress.
                    if (hit.collider.tag == "BoxFortress" || hit.collider.name.Contains("Generator") || hit.collider.name.Contains("EU1") || hit.collider.name.Contains("Fortress"))
                    {
                        UpdateSetFortress(hit.collider.gameObject);
                    }
                }
            }

        }
    }

    public virtual void MovePanelIn()
    {
        editBFLeftPanel.GetComponent<Animation>().Play("UI - Option Move In");
        editBFRightPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveIn");
        editBFBottomLeftPanel.GetComponent<Animation>().Play("BottomLeftMoveIn");
        editBFTopRightPanel.GetComponent<Animation>().Play("TopLeftMoveIn");
    }

    public virtual void MovePanelOut()
    {
        editBFLeftPanel.GetComponent<Animation>().Play("UI - Option Move Out");
        editBFRightPanel.GetComponent<Animation>().Play("UI - AchievementButton MoveOut");
        editBFBottomLeftPanel.GetComponent<Animation>().Play("BottomLeftMoveOut");
        editBFTopRightPanel.GetComponent<Animation>().Play("TopLeftMoveOut");
    }

    public virtual void CheckCanUseButton()
    {
        if (currentIndex <= 0)
        {
            prevBT.isEnabled = false;
        }
        else
        {
            prevBT.isEnabled = true;
        }

        // With 4 boxes, index 0 disables Prev and index 3 disables Next. With an empty list, Count
        // - 1 is -1, so Next is disabled.
        if (currentIndex >= boxList.Count - 1)
        {
            nextBT.isEnabled = false;
        }
        else
        {
            nextBT.isEnabled = true;
        }
    }

    public virtual void NextBox()
    {
        currentIndex++;
        UpdateDestination();
    }

    public virtual void PrevBox()
    {
        currentIndex--;
        UpdateDestination();
    }

    public virtual void UpdateDestination()
    {
        // The destination is set before isMoving, so the next Update waits for this path.
        navMeshAgent.destination = boxList[currentIndex].transform.position;
        MovePanelOut();
        isMoving = true;
        CheckCanUseButton();
    }

    public virtual void UpdateSetFortress(GameObject obj)
    {
        int index = 0;
        GameObject tempObj = obj;

        if (boxList.Contains(obj))
        {
            // The renderer may sit on the first child instead of the box itself.
            if (!obj.GetComponent<Renderer>())
                tempObj = obj.transform.GetChild(0).gameObject;

            if (tempObj.GetComponent<Renderer>().enabled)
            {
                // Equality with the cap refuses the placement, so points never go above
                // maxBuildingPoint through this branch.
                if (currentBuildingPoint == maxBuildingPoint)
                {
                    Debug.Log("return");
                    return;
                }

                // A hidden box renderer marks a placed fortress, and SetFortress gets 1 for that
                // slot.
                tempObj.GetComponent<Renderer>().enabled = false;
                index = boxList.IndexOf(obj);
                BattleFieldController.instance.SetFortress(index, 1);
                currentBuildingPoint++;
            }
            else
            {
                index = boxList.IndexOf(obj);
                tempObj.GetComponent<Renderer>().enabled = true;
                BattleFieldController.instance.SetFortress(index, 0);
                currentBuildingPoint--;
            }
        }
        else
        {
            // An object whose name contains EU is itself the fortressList entry. Otherwise its
            // parent is.
            if (obj.name.Contains("EU"))
                index = BattleFieldController.instance.fortressList.IndexOf(obj);
            else
                index = BattleFieldController.instance.fortressList.IndexOf(obj.transform.parent.gameObject);

            // The fortressList index is reused on boxList, so the box for that slot reappears and
            // its point is refunded.
            tempObj = boxList[index];
            if (!tempObj.GetComponent<Renderer>())
                tempObj = tempObj.transform.GetChild(0).gameObject;
            tempObj.GetComponent<Renderer>().enabled = true;
            BattleFieldController.instance.SetFortress(index, 0);
            currentBuildingPoint--;
        }

        SetLB();
    }

    public virtual void SetLB()
    {
        // Shows the localized label followed by current/max, for example 2/5.
        buildingPointLB.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(TextManager.GetText("buildingPointText"), (object)currentBuildingPoint), "/"), (object)maxBuildingPoint);
    }

    public virtual void GoToMainMenu()
    {
        // The profile is updated before the menu scene is loaded.
        BattleFieldController.instance.UpdateProfile();
        ScreenController.DownloadScene("Menu Scene");
    }
}
