using TMPro;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the league table, with position arrows and a short coloured flash when the club's
/// rank changes.
/// </summary>
public class LeagueTableCell : MonoBehaviour
    {
        public Image LeaguePositionImage;
        public TextMeshProUGUI ClubPosition;
        public TextMeshProUGUI ClubName;
        public Image PositionUp;
        public Image PositionDown;
        public TextMeshProUGUI ClubMatchCount;
        public TextMeshProUGUI ClubGoals;
        public TextMeshProUGUI ClubGoalDifference;
        public TextMeshProUGUI ClubLeaguePoints;
        public TextMeshProUGUI ClubAgainsts;
        public Image Marker;
        public Image TableBlurHover;
        public List<Image> BackgroundImages;
        private bool blinking;


        /// <summary>
        /// Set up the direction value of the cell
        /// </summary>
        /// <param name="upRank"></param>
        public void SetPositionChangeTo(bool upRank)
        {
            this.PositionUp.gameObject.SetActive(upRank);
            this.PositionDown.gameObject.SetActive(!upRank);
        }

        /// <summary>
        /// Mark the change of position in the league
        /// </summary>
        /// <param name="upRank"></param>
        public void MarkPositionChange(bool upRank)
        {
            // Inactive objects cannot start coroutines, and a flash already running is not
            // restarted, so extra calls during a blink are dropped.
            if (gameObject.activeInHierarchy && !this.blinking)
            {
                this.StartCoroutine<int>(this.BlinkCell(upRank));
            }
        }

        /// <summary>
        /// Hides the position change indicators
        /// </summary>
        public void DeactivatePositionChange()
        {
            this.PositionUp.gameObject.SetActive(false);
            this.PositionDown.gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears any flash cut short when the cell is disabled
        /// </summary>
        private void OnDisable()
        {
            this.blinking = false;
            this.TableBlurHover.gameObject.SetActive(false);
        }

        /// <summary>
        /// Blinks the cell green or red to show the position change
        /// </summary>
        /// <param name="upRank"></param>
        /// <returns type="IEnumerator">IEnumerator</returns>
        private IEnumerator BlinkCell(bool upRank)
        {
            // The flag is held for the whole 0.6s fade in and out so overlapping calls cannot
            // stack.
            this.blinking = true;
            this.TableBlurHover.gameObject.SetActive(true);
            if (upRank)
            {
                this.TableBlurHover.color = Color.green;
            }
            else
            {
                this.TableBlurHover.color = Color.red;
            }
            // Fades in over 0.2s, then fades out over 0.4s.
            yield return StartCoroutine(GUIUtilities.LerpImageAlpha(0, 1, 0.2f, this.TableBlurHover));
            yield return StartCoroutine(GUIUtilities.LerpImageAlpha(1, 0, 0.4f, this.TableBlurHover));
            this.TableBlurHover.gameObject.SetActive(false);
            this.blinking = false;
            yield break;
        }
    }
