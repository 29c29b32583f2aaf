/*
 * Builds a ChallengeCombo for the current player by chaining two web operations. It fetches the
 * user's challenge record, uses that record's ChallengeID to fetch the challenge, then passes both
 * results to the combo factory. Because the promise steps are chained, the second request starts
 * only after the first succeeds. A failure in either request rejects the returned promise, and the
 * factory is then never called.
 */
using Commands.PromiseCommands.Interfaces;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Users.Interfaces;
using Zenject;

namespace Database.Rules.Command
{
    public class GetChallengeComboCommand : IPromiseCommand<ChallengeCombo>
    {
        private readonly ChallengeCombo.Factory comboFactory;
        private readonly IGetChallengeOperation getChallengeOperation;
        private readonly IGetUserChallengeOperation getUserChallengeOperation;
        private readonly IPlayer player;

        private readonly int userChallengeID;

        public GetChallengeComboCommand(int userChallengeID,
                                        IGetUserChallengeOperation getUserChallengeOperation,
                                        IGetChallengeOperation getChallengeOperation,
                                        ChallengeCombo.Factory comboFactory,
                                        IPlayer player)
        {
            this.userChallengeID = userChallengeID;
            this.getUserChallengeOperation = getUserChallengeOperation;
            this.getChallengeOperation = getChallengeOperation;
            this.comboFactory = comboFactory;
            this.player = player;
        }

        public IPromise<ChallengeCombo> Execute()
        {
            // Captured by the first callback so the final step can pair this record with the
            // challenge fetched later.
            UserChallengeEntity userChallenge = null;
            // Request parameters are set as properties on the operation objects, so they must be
            // assigned before Send is called.
            getUserChallengeOperation.UserID = player.ID;
            getUserChallengeOperation.UserChallengeID = userChallengeID;
            return getUserChallengeOperation.Send()
                                            .Then(entity =>
                                                   {
                                                       userChallenge = entity;
                                                       // Returning the second promise from this callback
                                                       // makes the chain wait for the challenge request to
                                                       // finish.
                                                       getChallengeOperation.ChallengeID = entity.ChallengeID;
                                                       return getChallengeOperation.Send();
                                                   })
                                            .Then(challenge => { return comboFactory.Create(challenge, userChallenge); });
        }

        /// <summary>
        /// Zenject factory that takes the user challenge id as its one runtime argument; the other
        /// constructor arguments come from the container.
        /// </summary>
        public class Factory : PlaceholderFactory<int, GetChallengeComboCommand>
        {
        }
    }
}
