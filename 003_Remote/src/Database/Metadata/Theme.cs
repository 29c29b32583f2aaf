/*
 * Themes for content. DataContract serialization maps each member to its ntb_ string through
 * EnumMember, and Description holds a display name, with spaces where the member name has
 * underscores. Numeric values are implicit except for Space, so they run 0 to 3, skip 4, then 5 to
 * 45; inserting or reordering members changes the numbers of every member after that point, which
 * matters anywhere the integer rather than the string is stored.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Database.Metadata
{
    [DataContract]
    public enum Theme
    {
        /// <summary>
        /// Value 0; Fantastique, Urban and Western follow as 1, 2 and 3.
        /// </summary>
        [EnumMember(Value = "ntb_zombies")]
        [Description("Zombies")]
        Zombies,

        [EnumMember(Value = "ntb_fantastique")]
        [Description("Fantastique")]
        Fantastique,

        [EnumMember(Value = "ntb_urban")]
        [Description("Urban")]
        Urban,

        [EnumMember(Value = "ntb_western")]
        [Description("Western")]
        Western,

        /// <summary>
        /// The explicit 5 leaves 4 with no member, and every later member counts up from here:
        /// Miniature is 6, Horror 7, History 8.
        /// </summary>
        [EnumMember(Value = "ntb_space")]
        [Description("Space")]
        Space = 5,

        [EnumMember(Value = "ntb_miniature")]
        [Description("Miniature")]
        Miniature,

        [EnumMember(Value = "ntb_horror")]
        [Description("Horror")]
        Horror,

        [EnumMember(Value = "ntb_history")]
        [Description("History")]
        History,

		/// <summary>
		/// Value 9; the serialized string keeps the spelling carnaval.
		/// </summary>
		[EnumMember(Value = "ntb_carnaval")]
		[Description("Carnaval")]
		Carnaval,

		/// <summary>
		/// Value 10; serializes as ntb_history_3 and displays as History 3, distinct from History.
		/// </summary>
		[EnumMember(Value = "ntb_history_3")]
		[Description("History 3")]
		History_3,

		[EnumMember(Value = "ntb_iroquois_1")]
		[Description("Iroquois 1")]
		Iroquois_1,

		[EnumMember(Value = "ntb_algonquin_1")]
		[Description("Algonquin 1")]
		Algonquin_1,

		[EnumMember(Value = "ntb_incas_1")]
		[Description("Incas 1")]
		Incas_1,

		[EnumMember(Value = "ntb_new_france_1645_1")]
		[Description("New France 1645 1")]
		New_france_1645_1,

		[EnumMember(Value = "ntb_new_france_1745_1")]
		[Description("New France 1745 1")]
		New_france_1745_1,

		[EnumMember(Value = "ntb_usa_colonies_1")]
		[Description("USA Colonies 1")]
		USA_colonies_1,

		[EnumMember(Value = "ntb_american_revolution_1")]
		[Description("American Revolution 1")]
		American_revolution_1,

		[EnumMember(Value = "ntb_westward_1")]
		[Description("Westward 1")]
		Westward_1,

		/// <summary>
		/// Value 19, counted on from Westward_1 at 18.
		/// </summary>
		[EnumMember(Value = "ntb_low_canada_1820_1")]
		[Description("Low Canada 1820 1")]
		Low_canada_1820_1,

		[EnumMember(Value = "ntb_quebec_1905_1")]
		[Description("Quebec 1905 1")]
		Quebec_1905_1,

		[EnumMember(Value = "ntb_prairies_1905_1")]
		[Description("Prairies 1905 1")]
		Prairies_1905_1,

		[EnumMember(Value = "ntb_westcoast_1905_1")]
		[Description("Westcoast 1905 1")]
		Westcoast_1905_1,

		[EnumMember(Value = "ntb_world_war_1_1")]
		[Description("World War 1 1")]
		World_war_1_1,

		[EnumMember(Value = "ntb_world_war_2_1")]
		[Description("World War 2 1")]
		World_war_2_1,

		[EnumMember(Value = "ntb_geo_usa_1")]
		[Description("Geo USA 1")]
		Geo_usa_1,

		[EnumMember(Value = "ntb_geo_canada_1")]
		[Description("Geo Canada 1")]
		Geo_canada_1,

		/// <summary>
		/// Value 27, counted on from Geo_canada_1 at 26.
		/// </summary>
		[EnumMember(Value = "ntb_manga_1")]
		[Description("Manga 1")]
		Manga_1,

		[EnumMember(Value = "ntb_powhatan_1")]
		[Description("Powhatan 1")]
		Powhatan_1,

		[EnumMember(Value = "ntb_rural_1")]
		[Description("Rural 1")]
		Rural_1,

		[EnumMember(Value = "ntb_metiers_1")]
		[Description("Metiers 1")]
		Metiers_1,

		[EnumMember(Value = "ntb_contes_1")]
		[Description("Contes 1")]
		Contes_1,

		[EnumMember(Value = "ntb_desert_enchante_1")]
		[Description("Desert Enchante 1")]
		Desert_enchante_1,

		[EnumMember(Value = "ntb_creations_eleves_1")]
		[Description("Creations Eleves 1")]
		Creations_eleves_1,

		[EnumMember(Value = "ntb_super_heros_1")]
		[Description("Super Heros 1")]
		Super_heros_1,

		[EnumMember(Value = "ntb_micmac_1")]
		[Description("Micmac 1")]
		Micmac_1,

		[EnumMember(Value = "ntb_inuits_1980_1")]
		[Description("Inuits 1980 1")]
		Inuits_1980_1,

		/// <summary>
		/// Value 37; unlike most later themes, its name and string carry no numeric suffix.
		/// </summary>
		[EnumMember(Value = "ntb_developpement_durable")]
		[Description("Developpement Durable")]
		Developpement_durable,

		[EnumMember(Value = "ntb_interior_house")]
		[Description("Interior House")]
		Interior_house,

		[EnumMember(Value = "ntb_animal_kingdom")]
		[Description("Animal Kingdom")]
		Animal_kingdom,

		[EnumMember(Value = "ntb_interior_school")]
		[Description("Interior School")]
		Interior_school,

		[EnumMember(Value = "ntb_savanna")]
		[Description("Savanna")]
		Savanna,

		[EnumMember(Value = "ntb_banquise")]
		[Description("Banquise")]
		Banquise,

		[EnumMember(Value = "ntb_tropical_forest")]
		[Description("Tropical Forest")]
		Tropical_forest,

		[EnumMember(Value = "ntb_canada_urban")]
		[Description("Canada Urban")]
		Canada_urban,

		/// <summary>
		/// Last member, value 45; the trailing comma after it is legal and adds no member.
		/// </summary>
		[EnumMember(Value = "ntb_canada_rural")]
		[Description("Canada Rural")]
		Canada_rural,
	}
}
