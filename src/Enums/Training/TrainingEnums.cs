/*
 * Declares the enumerations for kicker skills, kicker traits, training intensity, intensity
 * presets and training camps. They are nested in one class, so callers name them as
 * TrainingEnums.KickerTraits and so on. Only TrainingCamps sets an explicit value. Every other
 * enum numbers its members from 0 in declaration order, so any code that stores these values or
 * indexes by them depends on that order.
 */
namespace Enums.Training
{
    /// <summary>
    /// Holds no state of its own; it only scopes the nested enums.
    /// </summary>
    public class TrainingEnums
    {
        /// <summary>
        /// No member sets a value, so they run from 0 (Angler) to 118 (Gentleman) by position.
        /// Adding a skill at the end keeps every existing number, but inserting or reordering
        /// shifts all later ones.
        /// </summary>
        public enum KickerSkills 
        {
            Angler,
            Sojourner,
            Flanker,
            Dribbler,
            Rythm,
            Part,
            Wallpasser,
            Runningsprayer,
            Taper,
            Volleyshooter,
            Doublepasser,
            Gigsker,
            Jumping,
            Provider,
            Trickster,
            Ballwalker,
            Cruyffturn,
            Inside,
            Ultras,
            Goalgetter,
            Tencategory,
            Ballmagnet,
            Solidkick,
            Shooter,
            Navigator,
            Vita,
            Cornerking,
            Penaltykiller,
            Longthrower,
            Athletic,
            Freekicker,
            Giantkiller,
            Counterattacker,
            Extraforward,
            Blackstorm,
            Motivator,
            Bistleiste,
            Sphinx,
            Hardasnails,
            Springfreezes,
            Benchwarmer,
            Longlegs,
            Catequalsdog,
            Babouska,
            Hothead,
            Steamroller,
            Matchowner,
            Overrated,
            Brawler,
            Touchline,
            Robot,
            Petrifyingfear,
            Champions,
            Flopper,
            Drama,
            Engine,
            Pianoman,
            Goldenheart,
            Early,
            Goalpredator,
            Reverser,
            Pushingandshoving,
            Tough,
            Tactician,
            Antiwalker,
            Containercar,
            Ticklistclimber,
            Giraffeofjoy,
            Futureofthegame,
            Stancemaster,
            Counterpressing,
            Tweenergy,
            Kickerkiller,
            Curlboy,
            Forcefighter,
            Zombie,
            Neversummer,
            Risingstar,
            Breaker,
            Risktaker,
            Iceman,
            Offsider,
            Thorn,
            Chaosthriller,
            Leviosa,
            Captain,
            Phlegmatic,
            Dontcareboy,
            Derwisch,
            Dodger,
            Highandfar,
            Iamthechef,
            Bookhorr,
            Muhammadali,
            Jackofalltrades,
            Hitman,
            Intarvetionist,
            Flash,
            Team_player,
            Strategist,
            Feather,
            CannotTackle,
            NeedsGlasses,
            Reckless,
            TheTall,
            Dreamshots,
            Hunter,
            BeachControlGK,
            TheBanker,
            TheStray,
            WeakNerves,
            OffensiveReliability,
            DribblingDribbler,
            CoachFavorite,
            Diploma,
            PlayerIconBoy,
            ChiefInjuryPrevention,
            Mutant,
            Gentleman,
        }

        /// <summary>
        /// Each member names both sides of one trait pair, and the side a kicker has is kept apart
        /// in KickerTraitObject.IsGoodTrait. One value therefore covers both sides. Values run from
        /// 0 (FairPlayerOrBully) to 14 (CountryLoyalistOrTraveler). The match engine compares
        /// FairPlayerOrBully, RefFaveOrSlyFox, NervousOrLightfoot and UnstoppableOrUnlucky against
        /// these values.
        /// </summary>
        public enum KickerTraits 
        {
            FairPlayerOrBully,
            RefFaveOrSlyFox,
            NervousOrLightfoot,
            UnstoppableOrUnlucky,
            HardworkingOrLazy,
            HotHeadOrOversensitive,
            AllrounderOrSpecialist,
            LeaderOrFollower,
            OptimistOrTroublemaker,
            ProfessionallOrScandalmagnet,
            LoyalistOrMercenary,
            FairOrUnfair,
            FlexibleOrStatic,
            HomeOrNiceWeather,
            CountryLoyalistOrTraveler,
        }

        /// <summary>
        /// Training intensity of a kicker. The group buttons cycle through the first three values;
        /// BuildUp is set for kickers coming back from an injury. Stored as int in the save game.
        /// </summary>
        public enum TrainingIntensities
        {
            Easy,
            Normal,
            Hard,
            /// <summary>
            /// BuildUp has value 3. Because the intensity is saved as an int, new intensities
            /// belong after it so that saved values keep their meaning.
            /// </summary>
            BuildUp,
        }

        /// <summary>
        /// Groups of kickers by their playing time in the last match, for setting the intensity of
        /// a whole group at once.
        /// </summary>
        public enum TrainingIntensityPresets
        {
            /// <summary>
            /// Values 0 to 3, ordered from most playing time to none.
            /// </summary>
            Over70Minutes,
            In30To70MinuteRange,
            Under30Minutes,
            NotPlayed,
        }

        /// <summary>
        /// Training camp locations. The value indexes per-camp lists such as the region sprites,
        /// so the camps count from 0; INVALID means no camp is selected.
        /// </summary>
        public enum TrainingCamps
        {
            INVALID = -1,
            /// <summary>
            /// Davos follows INVALID and so gets 0, and each later camp gets one more, up to
            /// Atlantis at 14. A per-camp list needs 15 entries in this order.
            /// </summary>
            Davos,
            Andes,
            Netherlands,
            RioDeJaneiro,
            Lhasa,
            Orlando,
            BocaChica,
            Marbella,
            Belek,
            Doha,
            Nuuk,
            Johannesburg,
            Christchurch,
            Jakutsk,
            Atlantis,
        }
    }
}
