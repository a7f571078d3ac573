using UnityEngine;

/// <summary>
/// The slot half of EditFieldController: the slots are the box group's children, in the order
/// of BattleFieldController.fortressList, and the building budget grows with the hero's level.
/// </summary>
public partial class EditFieldController
{
    public virtual void SetupBox()
    {
        int placed = 0;

        boxList.Clear();
        foreach (Transform box in boxFortressGroupObj.transform)
        {
            boxList.Add(box.gameObject);

            // A slot whose fortress is already set hides its box, as UpdateSetFortress does.
            GameObject shown = box.GetComponent<Renderer>() ? box.gameObject : box.GetChild(0).gameObject;
            bool isSet = BattleFieldController.instance.GetFortressSet(boxList.Count - 1) == 1;
            shown.GetComponent<Renderer>().enabled = !isSet;
            // The fortress itself shows only once built (the scene has them all standing).
            BattleFieldController.instance.SetFortress(boxList.Count - 1, isSet ? 1 : 0);
            if (isSet)
                placed++;
        }

        // Fortresses placed before are already paid for; Start counts the new ones from 0.
        maxBuildingPoint = DataManager.hero.Level - placed;
        currentIndex = 0;
        CheckCanUseButton();
        SetLB();
    }
}
