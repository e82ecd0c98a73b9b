/*
 * Routes level lifecycle and marker events from the game to the publisher services. Each level
 * start, completion or failure is logged, sent to HitAnalytics, and for levels 1 to 5 also sent as
 * an Adjust event. A completion may also show the rate prompt and play an interstitial ad, then
 * refetches remote config. Properties here read remote config to pick the rate-prompt levels and
 * to decide whether, and from which level, interstitials play. Every call goes through
 * PublisherService.Instance and GameManager.Instance, so both must exist before any method here
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using _Game.Scripts.Managers;
using IxneNia.Mono;
using UnityEngine;
using Random = System.Random;

namespace IxneNia.Scripts
{
    public static class PublisherEvents
    {
        #region References

        /// <summary>
        /// Keys are level numbers; a level missing from this map sends no Adjust event from
        /// CheckAdjustLevel.
        /// </summary>
        private static Dictionary<int, string> AdjustDict
            = new Dictionary<int, string>()
            {
                {1, "ADJUST_EVENT_TOKEN_1" },
                {2, "ADJUST_EVENT_TOKEN_2" },
                {3, "ADJUST_EVENT_TOKEN_3" },
                {4, "ADJUST_EVENT_TOKEN_4" },
                {5, "ADJUST_EVENT_TOKEN_5" }
            };

        
        public static void LevelStarted(int levelIndex)
        {
            Debug.LogWarning("Started Level===============>>>>>" + levelIndex);
            
            PublisherService.Instance.HitAnalytics.START_LEVEL(levelIndex.ToString());
            CheckAdjustLevel(levelIndex);
        }
        
        /// <summary>
        /// The rate check and the interstitial check read remote config before Fetch is called at
        /// the end, so they use the values held before this completion.
        /// </summary>
        public static void LevelCompleted(int levelIndex)
        {
            Debug.LogWarning("Completed Level===============>>>>>" + levelIndex);
            
            PublisherService.Instance.HitAnalytics.COMPLETE_LEVEL(levelIndex.ToString());
            CheckAdjustLevel(levelIndex);
            CheckRateUs(levelIndex);
            
           
            PlayInterAdOnLevelCompleted(levelIndex);
           
            
            
            UpdateRemoteConfig();
        }

        public static void LevelFailed(int levelIndex)
        {
            Debug.LogWarning("Failed Level===============>>>>>" + levelIndex);
            
            PublisherService.Instance.HitAnalytics.FAIL_LEVEL(levelIndex.ToString());
            CheckAdjustLevel(levelIndex);
        }

        /// <summary>
        /// Level on which the rate prompt appears. Outside the editor a remote value of 7 gives 7,
        /// 99 or more gives 99, and anything else gives 10. The editor branch skips the 99 cap, so
        /// a remote 150 gives 10 there.
        /// </summary>
        public static int ReviewShowLevelNumber
        {
            get
            {
                if (Application.isEditor)
                {
                    return PublisherService.Instance.RemoteConfig.GetLong("rate_us_level2") == 7 ? 7 : 10;
                }
                else
                {
                    var remoteNumber = PublisherService.Instance.RemoteConfig.GetLong("rate_us_level2");

                    if (remoteNumber >= 99)
                    {
                        return 99;
                    }
                    else
                    {
                        return remoteNumber == 7 ? 7 : 10;
                    }
                }
            }
        }
        
        /// <summary>
        /// Second rate-prompt level, built the same way from its own key with 18 and 23 in place of
        /// 7 and 10; for example a remote 20 gives 23, and outside the editor a remote 120 gives
        /// 99.
        /// </summary>
        public static int ReviewShowLevelNumber2
        {
            get
            {
                if (Application.isEditor)
                {
                    return PublisherService.Instance.RemoteConfig.GetLong("rate_us_level2_hl") == 18 ? 18 : 23;
                }
                else
                {
                    var remoteNumber = PublisherService.Instance.RemoteConfig.GetLong("rate_us_level2_hl");

                    if (remoteNumber >= 99)
                    {
                        return 99;
                    }
                    else
                    {
                        return remoteNumber == 18 ? 18 : 23;
                    }
                }
            }
        }
        
        /// <summary>
        /// Because of the else-if, a level equal to both numbers gets the prompt once from those
        /// checks; in the editor the prompt is also shown on every completed level.
        /// </summary>
        private static void CheckRateUs(int levelIndex)
        {
            if (levelIndex == ReviewShowLevelNumber)
            {
                GameManager.Instance.pixRateUs.ShowReviewWithPanelRate();
            }
            else if (levelIndex == ReviewShowLevelNumber2)
            {
                GameManager.Instance.pixRateUs.ShowReviewWithPanelRate();
            }

            if (Application.isEditor)
            {
                GameManager.Instance.pixRateUs.ShowReviewWithPanelRate();
            }
        }
        
        /// <summary>
        /// Makes at most three attempts. A missing GameManager, rate component or remote config is
        /// logged and retried with GameManager.Instance, so a null passed in can still succeed if
        /// the singleton exists. After the third failure it returns silently.
        /// </summary>
        public static void RateUs(GameManager gm, int tryCount = 0)
        {
            if (tryCount >= 3)
            {
                return;
            }
            
            if (gm == null) 
            {
                Debug.Log("Rate failed! ----> GameManager is null");
                RateUs(GameManager.Instance, tryCount + 1);
                return;
            }
            
            if (gm.pixRateUs == null)
            {
                Debug.Log("Rate failed! ----> PixRateUs is null");
                RateUs(GameManager.Instance, tryCount + 1);
                return;
            }

            if (PublisherService.Instance.RemoteConfig == null)
            {
                Debug.Log("Rate failed! ----> Remote config is null");
                RateUs(GameManager.Instance, tryCount + 1);
                return;
            }
            
            // A true remote rated flag ends the call here without showing anything.
            if (PublisherService.Instance.RemoteConfig.GetBool(AppConstants.REMOTE_RATE_US_CLICKED_KEY))
            {
                Debug.Log("Rate failed! ----> Already rated");
                return;
            }

            gm.pixRateUs.ShowReviewWithPanelRate();
            
            PublisherService.Instance.RemoteConfig.RemoteData[AppConstants.REMOTE_RATE_US_CLICKED_KEY] = false;
        }
        
        /// <summary>
        /// True only when the remote int is exactly 1; the editor branch reads the same key the
        /// same way.
        /// </summary>
        public static bool EnableInterAdOnNextButtonClicked
        {
            get
            {
                if (Application.isEditor)
                {
                    return PublisherService.Instance.RemoteConfig.GetInt("adjust_inter_ad_on_next_button_clicked") == 1;
                }

                var remoteNumber = PublisherService.Instance.RemoteConfig.GetInt("adjust_inter_ad_on_next_button_clicked");

                return remoteNumber == 1;
            }
        }
        
        /// <summary>
        /// Same rule as the flag above, for the key that gates ads right after a level is
        /// completed.
        /// </summary>
        public static bool EnableInterAdOnLevelCompleted
        {
            get
            {
                if (Application.isEditor)
                {
                    return PublisherService.Instance.RemoteConfig.GetInt("adjust_inter_ad_on_level_complete") == 1;
                }

                var remoteNumber = PublisherService.Instance.RemoteConfig.GetInt("adjust_inter_ad_on_level_complete");

                return remoteNumber == 1;
            }
        }
        
        /// <summary>
        /// First level index that may get an interstitial. Outside the editor a remote value of
        /// Int32.MaxValue is replaced with 10; the editor returns the remote value as it is.
        /// </summary>
        public static int InterAdStartLevelNumber
        {
            get
            {
                if (Application.isEditor)
                {
                    return PublisherService.Instance.RemoteConfig.GetInt("iad_start_level_number");
                }

                var remoteNumber = PublisherService.Instance.RemoteConfig.GetInt("iad_start_level_number");
                
                if (Int32.MaxValue == remoteNumber)
                {
                    remoteNumber = 10;
                }
                
                return remoteNumber;
            }
        }
        
        /// <summary>
        /// Both the enable flag and the start level must pass; with a start of 10, level 9 plays
        /// nothing and level 10 calls GameManager.PlayInterAd.
        /// </summary>
        public static void PlayInterAdOnLevelCompleted(int levelIndex)
        {
            if (EnableInterAdOnLevelCompleted)
            {
                if (levelIndex >= InterAdStartLevelNumber)
                {
                    GameManager.Instance.PlayInterAd();
                }
            }
        }  
        /// <summary>
        /// Same gate as the completion ad, but switched by the next-button flag, for callers
        /// handling the next-level button.
        /// </summary>
        public static void PlayInterAdOnNextLevelButtonClicked(int levelIndex)
        {
            if (EnableInterAdOnNextButtonClicked)
            {
                if (levelIndex >= InterAdStartLevelNumber)
                {
                    GameManager.Instance.PlayInterAd();
                }
            }
        } 
        
        /// <summary>
        /// ContainsKey is checked first so that levels outside the map are skipped instead of
        /// throwing on the indexer.
        /// </summary>
        private static void CheckAdjustLevel(int levelIndex)
        {
            if (AdjustDict.ContainsKey(levelIndex))
            {
                PublisherService.Instance.Adjust.SendEvent(AdjustDict[levelIndex], null);
            }
        }
        
        /// <summary>
        /// Adds Source as a random number from 100 to 998, "@", and the third dot-separated segment
        /// of this class's full name. Example: "IxneNia.Scripts.PublisherEvents" gives
        /// "PublisherEvents". The passed param is modified.
        /// </summary>
        public static void MarkerEvent(string key, MarkerParams param = null, bool decreaseLevel = false)
        {
            if (param != null)
            {
                // ReflectedType is this class, so the source suffix names PublisherEvents rather
                // than the caller, while the random prefix changes on each call.
                var fullPath = MethodBase.GetCurrentMethod().ReflectedType.FullName;
                param.AddParameter(PublisherConstants.Source,
                    new Random().Next(100, 999) + "@" + fullPath.Split(".", StringSplitOptions.RemoveEmptyEntries)[2]);                
            }

            PublisherService.Instance.HitAnalytics.TrackActionEvent(key, param, decreaseLevel);
        }

        /// <summary>
        /// Same as MarkerEvent, except that it passes true as the fourth argument to
        /// TrackActionEvent.
        /// </summary>
        public static void MarkerEventDebug(string key, MarkerParams param = null, bool decreaseLevel = false)
        {
            if (param != null)
            {
                var fullPath = MethodBase.GetCurrentMethod().ReflectedType.FullName;
                param.AddParameter(PublisherConstants.Source,
                    new Random().Next(100, 999) + "@" + fullPath.Split(".", StringSplitOptions.RemoveEmptyEntries)[2]);                
            }

            PublisherService.Instance.HitAnalytics.TrackActionEvent(key, param, decreaseLevel, true);
        }

        /// <summary>
        /// Reads the remote values again, so the next level plays with the current ones.
        /// </summary>
        private static void UpdateRemoteConfig()
        {
            PublisherService.Instance.RemoteConfig.Fetch();
        }

        #endregion
    }
}
