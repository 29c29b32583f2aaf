/*
 * Holds the fetched portfolio list; the controller writes it and the view reads it.
 */
using System.Collections.Generic;
using Remote.WebServices.Responses.MixedEntities;

namespace MainMenu.Elements.Portfolio
{
    public class PortfolioModel
    {
        public List<ChallengeCombo> ChallengesCombos { get; set; }
    }
}
