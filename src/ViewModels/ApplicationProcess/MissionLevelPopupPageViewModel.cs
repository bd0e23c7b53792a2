/*
 * Supplies a fixed list of mission levels for a popup to bind to, without any API call. The
 * constructor builds eight entries numbered 0 to 7 in ascending order, each with its own title and
 * the same sub-text. MissionLevelModel is a plain data holder without change notification, so
 * edits to an item's properties are not announced to bound views.
 */
using ApplicantApp.Helpers;
using ApplicantApp.Services.ApiModels.Application;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace ApplicantApp.ViewModels.ApplicationProcess
{
    public class MissionLevelPopupPageViewModel : BaseViewModel
    {
        private List<MissionLevelModel> missionLevel;

        public List<MissionLevelModel> MissionLevels
        {
            get
            {
                return missionLevel;
            }
            set
            {
                // Reference equality: only assigning a different list instance raises
                // PropertyChanged.
                if (object.Equals(MissionLevels, value))
                    return;

                missionLevel = value;
                OnPropertyChanged(nameof(MissionLevels));
            }
        }

        public MissionLevelPopupPageViewModel()
        {
            // The empty list is assigned first, which raises one notification; the Add calls below
            // change that list in place, and List<T> raises no change events for them.
            MissionLevels = new List<MissionLevelModel>();
            // Each Level equals the item's index, so MissionLevels[n].Level == n for n from 0 to
            // 7.
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 0,
                LevelText = "Yönetici Adayı",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 1,
                LevelText = "Yönetici Yardımcısı",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 2,
                LevelText = "Yönetici 2",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 3,
                LevelText = "Yönetici",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 4,
                LevelText = "Müdür",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 5,
                LevelText = "Bölüm Başkanı",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 6,
                LevelText = "Genel Müdür Yardımcısı",
                LevelSubText = "4 - 3 - 2 - 1"
            });
            MissionLevels.Add(new MissionLevelModel
            {
                Level = 7,
                LevelText = "Genel Müdür",
                LevelSubText = "4 - 3 - 2 - 1"
            });
        }
    }

    /// <summary>
    /// Row shown in the popup: a numeric rank plus display text.
    /// </summary>
    public class MissionLevelModel
    {
        /// <summary>
        /// Rank from 0 to 7 in the list built above.
        /// </summary>
        public int  Level { get; set; }
        public string  LevelText { get; set; }

        public string  LevelSubText { get; set; }

    }
}
