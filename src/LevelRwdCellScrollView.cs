/*
 * A reusable cell of the level reward scroll view. UpdateContent draws one LevelRwdItemData as
 * locked, claimable or claimed, sets the gem amount and fills a pooled row of LeveLRwdIcon
 * objects, and UpdatePosition drives an Animator from the cell's scroll position. The get button
 * calls onClickGet, which saves the claim, adds gems, finishes the level reward tutorial if needed
 * and fires LevelRwdScrollView.Instance.GetLevelRwd. Because cells are reused for different items,
 * each UpdateContent call resets every piece of state it touches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FancyScrollView;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Cell that represents the items in the horizontal scroll view.
/// </summary>
public class LevelRwdCellScrollView : FancyScrollViewCell<LevelRwdItemData, HouseScrollViewContext>
{          
        static class AnimatorHash
        {
            /// <summary>
            /// The state hash is computed once and shared by all cells.
            /// </summary>
            public static readonly int Scroll = Animator.StringToHash("houseItem");
        }

        [SerializeField] Text level_v;
        [SerializeField] Text gemAmount;

        [SerializeField] Animator animator = default;

        [SerializeField] Image Icon;

        [SerializeField] Image Locked;

        [SerializeField] Image craftIcon;

        [SerializeField] LeveLRwdIcon iconBgPrefab;
        [SerializeField] Transform iconsParent;

        [SerializeField] GameObject getBtn;
        [SerializeField] GameObject hasGot;
 
        [SerializeField] GameObject mask;

        [SerializeField] GameObject unlockContentTitle;
        [SerializeField] GameObject gemGameObj;

        /// <summary>
        /// Pool of icons, created on first use, grown when needed and never shrunk; entries not in
        /// use are hidden.
        /// </summary>
        List<LeveLRwdIcon> iconsList;

        [SerializeField] Button GetButton;

        [SerializeField] Image craft;

        [SerializeField] RectTransform hole;

        void Awake() 
        {
        }

        void SelectCell(int index)
        {
            Debug.Log("SelectCell   " + index);
        }

        /// <summary>
        /// Update the cell UI with items
        /// </summary>
        LevelRwdItemData lastData;
        public override void UpdateContent(LevelRwdItemData itemData)
        {
            craft.sprite = itemData.craftInfo.Icon;
            lastData  = itemData;
            string LVStr = I2.Loc.LocalizationManager.GetTermTranslation("label_craftPrefixLv") + " ";
            level_v.text = string.Format("{0}", itemData.Lv);
            Locked.gameObject.SetActive(itemData.Locked);

            Icon.sprite        = itemData.Icon;

            // Only the level 3 cell tags its hole for the tutorial. A reused cell drops the tag
            // when it later shows another level.
            if (itemData.Lv == 3)
            {
                hole.tag = "tutorial_LevelRwd_View";
            }
            else
            {
                hole.tag = "Untagged";
            }
            if (itemData.Locked)
            {
               getBtn.SetActive(false);
               hasGot.SetActive(false);
               mask.SetActive(true);
               // Locked items darken the craft icon to black at alpha 200/255, about 0.78.
               craftIcon.color = new Color(0,0,0,200f/255f);
          
            }
            else
            {
                craftIcon.color =  Color.white;
                   // Unlocked items show either the get button or the claimed mark, according to
                   // the saved claim state.
                   getBtn.SetActive(!SaveData.PlayerData.IfLevelRwdGot(itemData.Lv));
                   hasGot.SetActive(SaveData.PlayerData.IfLevelRwdGot(itemData.Lv));
                   mask.SetActive(false);
            }
            // The unlock title appears only when the level has unlock rewards to list.
            unlockContentTitle.SetActive( itemData.LvRwdInfoList.Count != 0 );

            gemAmount.text = itemData.craftInfo.DiamondRwdAmount.ToString();

           
            // Listeners are cleared because a reused cell would otherwise also claim every item it
            // showed before.
            GetButton.onClick.RemoveAllListeners();
            GetButton.onClick.AddListener(()=>{
                onClickGet(itemData);
            });

            updateIcons(itemData);
        }


        /// <summary>
        /// Claims one level's reward. The claim is saved before gems are added, the asset bar
        /// refreshes in the popup callback, and the buttons switch locally without a full redraw.
        /// </summary>
        void onClickGet(LevelRwdItemData itemData)
        {
            SaveData.PlayerData.SaveLevelRwdGetState(itemData.Lv);
            UpdateEarn.Instance.AddGem(itemData.craftInfo.DiamondRwdAmount);
            PopUp.PopOutGetRwd(0,1,()=>{
                Singleton<PlayerAssetsUI>.Instance.RefreshAsset();
            });
            getBtn.SetActive(false);
            hasGot.SetActive(true);

            // Finishing only when not yet passed avoids finishing the tutorial twice.
            if ( !Tutorials.IsPassed(  Tutorials.tutorial_LevelRwd_View)  )
            {
                Tutorials.Instance.Finish(Tutorials.tutorial_LevelRwd_View);
            }

            // Tells any listener on the scroll view about the claim; nothing happens if none is
            // set.
            LevelRwdScrollView.Instance.GetLevelRwd?.Invoke();
        }

        /// <summary>
        /// Fits the icon pool to the item's reward count by reusing entries, instantiating extras
        /// and hiding surplus ones. For example, a pool of 2 with 4 rewards reuses 2 and creates 2,
        /// and a later item with 1 reward shows the first and hides the other 3.
        /// </summary>
        void updateIcons(LevelRwdItemData itemData)
        {
            if (iconsList == null)
            {
                iconsList = new List<LeveLRwdIcon>();
            }

            var IconListInfo = itemData.LvRwdInfoList;
            int count = IconListInfo.Count;

            if ( iconsList.Count < count   )
            {
                 // Both branches end with the same pool; the else only handles an empty pool by
                 // creating every entry.
                 if ( iconsList.Count > 0 )
                 {
                     for (int i = 0; i < count; i++)
                     {
                        if ( i < iconsList.Count )
                        {
                            iconsList[i].gameObject.SetActive(true);
                            iconsList[i].SetUI(
                                IconListInfo[i].GetIconBg(),
                                IconListInfo[i].GetIcon(),
                                 IconListInfo[i].ShowName(),
                                IconListInfo[i].GetDesc()
                                    ); 
                        }
                        else 
                        {
                            LeveLRwdIcon newObj = Instantiate(iconBgPrefab,iconsParent);
                            newObj.gameObject.SetActive(true);
                            newObj.SetUI(
                                IconListInfo[i].GetIconBg(),
                                IconListInfo[i].GetIcon(),
                                 IconListInfo[i].ShowName(),
                                IconListInfo[i].GetDesc()
                            );
                            iconsList.Add(newObj);
                        }   
                     }
                 }
                 else 
                 {
                     for (int i = 0; i < count; i++)
                     {
                            LeveLRwdIcon newObj = Instantiate(iconBgPrefab,iconsParent);
                            newObj.gameObject.SetActive(true);
                            iconsList.Add(newObj);

                            newObj.SetUI(
                                IconListInfo[i].GetIconBg(),
                                IconListInfo[i].GetIcon(),
                                 IconListInfo[i].ShowName(),
                                IconListInfo[i].GetDesc()
                            );
                     }
                 }
            }
            else if ( iconsList.Count >= count )
            {
                // With zero rewards, every pooled icon is hidden.
                for (int i = 0; i < iconsList.Count; i++)
                {
                    if ( i < count)
                    {
                        iconsList[i].gameObject.SetActive(true);
                        iconsList[i].SetUI(
                                IconListInfo[i].GetIconBg(),
                                IconListInfo[i].GetIcon(),
                                 IconListInfo[i].ShowName(),
                                IconListInfo[i].GetDesc()
                            );
                    }
                    else 
                    {
                        iconsList[i].gameObject.SetActive(false);
                    }
                        
                }
            }
        }
        

        /// <summary>
        /// FancyScrollView will give you the normalized position, which you can use to adjust the animation state.
        /// </summary>
        float currentPosition = 0;
        public override void UpdatePosition(float position)
        {
            currentPosition = position;

            // Plays the state at a normalized time equal to the scroll position, so the animation
            // works as a lookup of the cell's look by position; position 0.5 shows the middle of
            // the clip.
            animator.Play(AnimatorHash.Scroll, -1, position);
            // Speed 0 keeps the Animator from moving past the set time.
            animator.speed = 0;
        }
}
