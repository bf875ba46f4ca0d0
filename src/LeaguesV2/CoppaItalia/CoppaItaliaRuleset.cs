/*
 * Ruleset whose factory overrides give each competition passed in a new Coppa Italia finalizer and
 * scheduler; that competition need not be the one given to the constructor.
 */
namespace LeaguesV2.CoppaItalia
{
    public class CoppaItaliaRuleset : CompetitionRulesetBase
    {
      public CoppaItaliaRuleset(ICompetitionBase competition) : base(competition)
      {
      }
      
      public override CompetitionFinalizerBase CreateFinalizer(ICompetitionBase competition)
      {
         return new CoppaItaliaFinalizer(competition);
      }
      
      public override CompetitionSchedulerBase CreateScheduler(ICompetitionBase competition)
      {
         return new CoppaItaliaScheduler(competition);
      }
   }
}
