/*
 * Handles the release of a dragged spell icon, moving it between its home cell (mainParent) and
 * spell slots tagged "SlotSpell". On release the code checks four cases in order: dropped on a
 * slot, dropped on an icon already in a slot, dropped back on its home cell, or dropped on nothing
 * while slotted. Each handled case returns early, and only an unmatched drop falls through to the
 * base behaviour. Each move updates SpellController by spell name and sets colliders, the home
 * cell's "Spell Select" sprite, scale and sprite depth together.
 */
using System;

[System.Serializable]
public class DragAndDropSpell : UIDragDropItem
{
    public UnityEngine.GameObject prefab;
    /// <summary>
    /// Home cell the icon returns to when taken out of a slot; its parent holds the "Spell Select"
    /// sprite that is shown while this spell is slotted.
    /// </summary>
    public UnityEngine.GameObject mainParent;
    /// <summary>
    /// Scale restored on return home, undoing the 1.5 factor applied in a slot: an icon at 1 grows
    /// to 1.5 when slotted and is set back to exactly 1.
    /// </summary>
    private UnityEngine.Vector3 defaultSize = UnityEngine.Vector3.one;

    /// <summary>
    /// surface is the object the icon was dropped on, or null when there is none.
    /// </summary>
    protected override void OnDragDropRelease(UnityEngine.GameObject surface)
    {
        if (surface != null)
        {
            // Only an icon that is not already in a slot can be dropped into one, so a slotted
            // icon never moves straight to another slot.
            if (transform.parent.tag != "SlotSpell" && surface.tag == "SlotSpell")
            {
                // Empty slot: move in directly. In every case the container the icon leaves gets
                // its collider re-enabled and the one it enters has it disabled, so an occupied
                // container is not itself a drop target.
                if (surface.transform.childCount == 0)
                {
                    if (transform.parent.GetComponent<UnityEngine.Collider>() != null)
                        transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;
                    surface.GetComponent<UnityEngine.Collider>().enabled = false;
                    transform.parent = surface.transform;
                    // The slot index comes from the last character of the slot's name: its
                    // character code minus 48 turns a digit into its value, so a slot named
                    // "Slot3" ('3' is 51) registers at index 3.
                    SpellController.AddSlotSpell(((SpellBTInfo)GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name, UnityScript.Lang.UnityBuiltins.parseInt((int)surface.name[(surface.name).Length - 1]) - 48);
                    ((UISprite)mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = true;
                    // Multiplies the current scale rather than setting it; depth 6 marks slotted
                    // icons against 7 at home.
                    transform.localScale = transform.localScale * 1.5f;
                    ((UISprite)transform.GetComponent(typeof(UISprite))).depth = 6;
                    return;
                }
                else
                {
                    // Occupied slot: the first child is the icon already there. If it has no
                    // DragAndDropSpell, nothing is done here and control falls through to the base
                    // release.
                    DragAndDropSpell tempCompare = (DragAndDropSpell)surface.transform.GetChild(0).GetComponent(typeof(DragAndDropSpell));
                    if (tempCompare != null)
                    {
                        // The occupant is unregistered before the new spell is added; the rest
                        // mirrors the empty-slot path.
                        SpellController.RemoveSlotSpell(((SpellBTInfo)tempCompare.gameObject.GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name);
                        transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;
                        surface.GetComponent<UnityEngine.Collider>().enabled = false;
                        transform.parent = surface.transform;
                        SpellController.AddSlotSpell(((SpellBTInfo)GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name, UnityScript.Lang.UnityBuiltins.parseInt((int)surface.name[(surface.name).Length - 1]) - 48);
                        ((UISprite)mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = true;
                        transform.localScale = transform.localScale * 1.5f;
                        ((UISprite)transform.GetComponent(typeof(UISprite))).depth = 6;
                        // The displaced icon goes back to its own mainParent cell at local zero.
                        // The slot keeps its collider off, as it now holds the new icon; the cell's
                        // collider goes off and its "Spell Select" marker is hidden, undoing what
                        // happened when it was slotted.
                        tempCompare.transform.parent.GetComponent<UnityEngine.Collider>().enabled = false;
                        tempCompare.mainParent.GetComponent<UnityEngine.Collider>().enabled = false;
                        tempCompare.transform.parent = tempCompare.mainParent.transform;
                        tempCompare.transform.localPosition = UnityEngine.Vector3.zero;
                        ((UISprite)tempCompare.mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = false;
                        tempCompare.transform.localScale = defaultSize;
                        ((UISprite)tempCompare.transform.GetComponent(typeof(UISprite))).depth = 7;
                        return;
                    }
                }
            }
            else
                if (transform.parent.tag != "SlotSpell" && surface.transform.parent.tag == "SlotSpell")
                {
                    // Dropped onto an icon sitting in a slot rather than the slot itself: the slot
                    // is surface's parent, and the same swap is done with it in place of surface.
                    DragAndDropSpell tempCompare2 = (DragAndDropSpell)surface.GetComponent(typeof(DragAndDropSpell));
                    if (tempCompare2 != null)
                    {
                        SpellController.RemoveSlotSpell(((SpellBTInfo)tempCompare2.gameObject.GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name);
                        transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;
                        surface.transform.parent.GetComponent<UnityEngine.Collider>().enabled = false;
                        transform.parent = surface.transform.parent.transform;
                        SpellController.AddSlotSpell(((SpellBTInfo)GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name, UnityScript.Lang.UnityBuiltins.parseInt((int)surface.transform.parent.name[(surface.transform.parent.name).Length - 1]) - 48);
                        ((UISprite)mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = true;
                        transform.localScale = transform.localScale * 1.5f;
                        ((UISprite)transform.GetComponent(typeof(UISprite))).depth = 6;
                        // Sends the displaced icon home exactly as in the swap above.
                        tempCompare2.transform.parent.GetComponent<UnityEngine.Collider>().enabled = false;
                        tempCompare2.mainParent.GetComponent<UnityEngine.Collider>().enabled = false;
                        tempCompare2.transform.parent = tempCompare2.mainParent.transform;
                        tempCompare2.transform.localPosition = UnityEngine.Vector3.zero;
                        ((UISprite)tempCompare2.mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = false;
                        tempCompare2.transform.localScale = defaultSize;
                        ((UISprite)tempCompare2.transform.GetComponent(typeof(UISprite))).depth = 7;
                        return;
                    }
                }
                else
                    if (transform.parent.tag == "SlotSpell" && surface == mainParent)
                    {
                        // A slotted icon dropped back on its own home cell returns there, is
                        // unregistered and its marker hidden. Dropping it on any other object
                        // matches no case and reaches the base release.
                        transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;
                        surface.GetComponent<UnityEngine.Collider>().enabled = false;
                        transform.parent = surface.transform;
                        SpellController.RemoveSlotSpell(((SpellBTInfo)GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name);
                        ((UISprite)mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = false;
                        transform.localScale = defaultSize;
                        ((UISprite)transform.GetComponent(typeof(UISprite))).depth = 7;
                        return;
                    }
        }
        else
            if (transform.parent.tag == "SlotSpell")
            {
                // Released over nothing while slotted: handled like a drop on the home cell, with
                // mainParent in place of surface.
                transform.parent.GetComponent<UnityEngine.Collider>().enabled = true;
                mainParent.GetComponent<UnityEngine.Collider>().enabled = false;
                transform.parent = mainParent.transform;
                SpellController.RemoveSlotSpell(((SpellBTInfo)GetComponent(typeof(SpellBTInfo))).mainSpellBTInfo.spellInfo.Name);
                ((UISprite)mainParent.transform.parent.FindChild("Spell Select").GetComponent(typeof(UISprite))).enabled = false;
                transform.localScale = defaultSize;
                ((UISprite)transform.GetComponent(typeof(UISprite))).depth = 7;
                return;
            }
        // Reached only when no case above handled the drop.
        base.OnDragDropRelease(surface);
    }
}
