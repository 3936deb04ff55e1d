using UnityEngine;

/// <summary>
/// Works as an AND gate: each incoming tag sets or clears its own slot. The toggleables are toggled
/// on only when every slot becomes set, and toggled off only when that all-set state is lost. state
/// holds the last result, so signals that leave the result unchanged send nothing.
/// </summary>
public class MultiEnable : ToggleableScript
{
        public ToggleableScript[] toggleables;
        public int toggleTag;
        public bool toggleInvert;
        public bool state;

        public int tagsNeededToTrigger;
        private bool[] tagList;

        void Start()
        {
        // There is one slot per tag, so incoming tags must be from 0 to tagsNeededToTrigger - 1,
        // or the array access throws.
        tagList = new bool[tagsNeededToTrigger];

        }

        private bool ToggleTag(int tag, bool state)
        {
                tagList[tag] = state;
                bool value = true;
                // All slots start cleared, so nothing fires until every tag has been turned on.
                foreach (bool b in tagList)
                {
                        value = value && b;
                }
                print("value: " + value);
                return value;
        }

        public override void OnToggleOn(int tag)
        {
                bool result = ToggleTag(tag, true);
                if (result)
                {
                        if (state == false)
                        {
                                ToggleOn(toggleables, toggleTag, toggleInvert);
                        }
                }
                state = result;
        }

        public override void OnToggleOff(int tag)
        {
                bool result = ToggleTag(tag, false);
                if (!result)
                {
                        if (state == true)
                        {
                                ToggleOff(toggleables, toggleTag, toggleInvert);
                        }
                }
                state = result;
        }



}
