-- The static content database (asset bundle "database", asset "StaticDatabase"), read by Database.LoadDatabase into SimpleSQL.
-- Tables are the metadata classes of Database.Metadata, columns their properties. Theme ids: 1 Fantastique, 2 Urban, 3 Western.
-- Category ids: 0 Building, 1 Vegetation, 2 Animal, 3 Transport, 4 Chainables, 5 Small, 6 Light. Uniqueness ids: 0 Start, 1 End, 2 Passage.

CREATE TABLE ThemeData (PrimaryKey INTEGER PRIMARY KEY AUTOINCREMENT, PrefabId INTEGER NOT NULL, ThemeId INTEGER NOT NULL);
CREATE TABLE CategoryData (PrimaryKey INTEGER PRIMARY KEY AUTOINCREMENT, PrefabId INTEGER NOT NULL, CategoryId INTEGER NOT NULL);

CREATE TABLE DecorationObjectMetadata (MetadataId INTEGER PRIMARY KEY, Name TEXT, Prefab TEXT, AssetBundle TEXT, Icon TEXT,
    IsSpriteIcon INTEGER NOT NULL DEFAULT 0, Price INTEGER NOT NULL DEFAULT 0, IsNPC INTEGER NOT NULL DEFAULT 0);
INSERT INTO DecorationObjectMetadata VALUES
    (1473413892, 'Maison', 'house_small', 'worldobjects/buildings15', 'house_small_icon', 0, 10, 0),
    (101, 'Château', 'castle', 'worldobjects/buildings15', 'castle_icon', 0, 20, 0),
    (102, 'Saloon', 'saloon', 'worldobjects/buildings15', 'saloon_icon', 0, 12, 0),
    (103, 'Sapin', 'tree_pine', 'worldobjects/nature1', 'tree_pine_icon', 0, 2, 0),
    (104, 'Cactus', 'cactus', 'worldobjects/nature1', 'cactus_icon', 0, 1, 0),
    (105, 'Clôture', 'fence_wood', 'worldobjects/nature1', 'fence_wood_icon', 0, 1, 0),
    (106, 'Trottoir', 'sidewalk', 'worldobjects/props1', 'sidewalk_icon', 0, 1, 0),
    (1080369321, 'Cône', 'traffic_cone', 'worldobjects/props1', 'traffic_cone_icon', 0, 1, 0),
    (107, 'Lampadaire', 'street_lamp', 'worldobjects/props1', 'street_lamp_icon', 0, 3, 0),
    (108, 'Charrette', 'wagon', 'worldobjects/props1', 'wagon_icon', 0, 5, 0),
    (109, 'Cheval', 'horse', 'worldobjects/nature1', 'horse_icon', 0, 4, 1),
    (110, 'Dragon', 'dragon', 'worldobjects/nature1', 'dragon_icon', 0, 8, 1);

CREATE TABLE UniqueObjectMetadata (MetadataId INTEGER PRIMARY KEY, Name TEXT, Prefab TEXT, AssetBundle TEXT, Icon TEXT,
    IsSpriteIcon INTEGER NOT NULL DEFAULT 0, Price INTEGER NOT NULL DEFAULT 0, UniquenessId INTEGER NOT NULL);
INSERT INTO UniqueObjectMetadata VALUES
    (-690468697, 'Départ', 'unique_start', 'worldobjects/unique1', 'unique_start_icon', 0, 0, 0),
    (970627951, 'Arrivée', 'unique_end', 'worldobjects/unique1', 'unique_end_icon', 0, 0, 1),
    (502890411, 'Passage', 'passage', 'worldobjects/unique1', 'passage_icon', 0, 0, 2),
    (647817011, 'Passage bloqué', 'passage_blocker', 'worldobjects/unique1', 'passage_blocker_icon', 0, 0, 2);

CREATE TABLE NPCMetadata (MetadataId INTEGER PRIMARY KEY, Name TEXT, Prefab TEXT, AssetBundle TEXT, Icon TEXT,
    IsSpriteIcon INTEGER NOT NULL DEFAULT 0, Price INTEGER NOT NULL DEFAULT 0, HeadId INTEGER NOT NULL DEFAULT 0,
    BodyId INTEGER NOT NULL DEFAULT 0, BackGearId INTEGER NOT NULL DEFAULT 0, HandGearId INTEGER NOT NULL DEFAULT 0,
    WeaponId INTEGER NOT NULL DEFAULT 0, HeadColor TEXT);
INSERT INTO NPCMetadata VALUES
    (-129544202, 'Brigadière', 'npc_crossing_guard', 'npcs/npcs1', 'npc_crossing_guard_icon', 0, 2, 1249059146, 1485599592, 0, 342, 0, '#F2C9A0FF'),
    (362653873, 'Chevalier', 'npc_knight', 'npcs/npcs1', 'npc_knight_icon', 0, 3, -1683442909, -683807109, 331, 0, 351, '#C68642FF'),
    (201, 'Shérif', 'npc_sheriff', 'npcs/npcs1', 'npc_sheriff_icon', 0, 3, 1249059146, -683807109, 0, -269884700, 0, '#8D5524FF');

CREATE TABLE HeadMetadata (MetadataId INTEGER PRIMARY KEY, Name TEXT, Prefab TEXT, AssetBundle TEXT, Icon TEXT,
    IsSpriteIcon INTEGER NOT NULL DEFAULT 0, IsPlayCharGear INTEGER NOT NULL DEFAULT 1);
INSERT INTO HeadMetadata VALUES
    (1249059146, 'Tête', 'head_generic', 'characters/parts1', 'head_generic_icon', 0, 1),
    (-1683442909, 'Tête ronde', 'head_round', 'characters/parts1', 'head_round_icon', 0, 1);
CREATE TABLE BodyMetadata AS SELECT * FROM HeadMetadata WHERE 0;
INSERT INTO BodyMetadata VALUES
    (1485599592, 'Corps', 'body_generic', 'characters/parts1', 'body_generic_icon', 0, 1),
    (-683807109, 'Tunique bleue', 'body_tunic', 'characters/parts1', 'body_tunic_icon', 0, 1),
    (302, 'Armure', 'body_armor', 'characters/parts1', 'body_armor_icon', 0, 1);
CREATE TABLE HairMetadata AS SELECT * FROM HeadMetadata WHERE 0;
INSERT INTO HairMetadata VALUES
    (-1430476509, 'Cheveux courts', 'hair_short', 'characters/parts1', 'hair_short_icon', 0, 1),
    (311, 'Tresses', 'hair_braids', 'characters/parts1', 'hair_braids_icon', 0, 1);
CREATE TABLE HatMetadata AS SELECT * FROM HeadMetadata WHERE 0;
INSERT INTO HatMetadata VALUES
    (2116796212, 'Chapeau de paille', 'hat_straw', 'characters/parts1', 'hat_straw_icon', 0, 1),
    (321, 'Casquette', 'hat_cap', 'characters/parts1', 'hat_cap_icon', 0, 1);
CREATE TABLE BackGearMetadata AS SELECT * FROM HeadMetadata WHERE 0;
INSERT INTO BackGearMetadata VALUES
    (1764830509, 'Sac à dos', 'back_backpack', 'characters/parts1', 'back_backpack_icon', 0, 1),
    (331, 'Cape', 'back_cape', 'characters/parts1', 'back_cape_icon', 0, 1);
CREATE TABLE HandGearMetadata AS SELECT * FROM HeadMetadata WHERE 0;
INSERT INTO HandGearMetadata VALUES
    (-269884700, 'Lanterne', 'hand_lantern', 'characters/parts1', 'hand_lantern_icon', 0, 1),
    (341, 'Livre', 'hand_book', 'characters/parts1', 'hand_book_icon', 0, 1),
    (342, 'Panneau d''arrêt', 'hand_stop_sign', 'characters/parts1', 'hand_stop_sign_icon', 0, 0);
CREATE TABLE WeaponMetadata AS SELECT * FROM HeadMetadata WHERE 0;
INSERT INTO WeaponMetadata VALUES
    (351, 'Épée de bois', 'weapon_wooden_sword', 'characters/parts1', 'weapon_wooden_sword_icon', 0, 1),
    (352, 'Bâton', 'weapon_staff', 'characters/parts1', 'weapon_staff_icon', 0, 1);

CREATE TABLE EnvironmentMetadata (MetadataId INTEGER PRIMARY KEY, Name TEXT, Prefab TEXT, AssetBundle TEXT, Icon TEXT,
    IsSpriteIcon INTEGER NOT NULL DEFAULT 0, PrefabKey TEXT NOT NULL);
INSERT INTO EnvironmentMetadata VALUES
    (401, 'Forêt', 'environment_forest', 'environments/environments1', 'environment_forest_icon', 0, 'forest'),
    (402, 'Plage', 'environment_beach', 'environments/environments1', 'environment_beach_icon', 0, 'beach'),
    (403, 'Montagne', 'environment_mountain', 'environments/environments1', 'environment_mountain_icon', 0, 'mountain');

INSERT INTO ThemeData (PrefabId, ThemeId) VALUES
    (1473413892, 1), (1473413892, 2), (101, 1), (102, 3), (103, 1), (103, 3), (104, 3), (105, 1), (105, 2), (105, 3),
    (106, 2), (1080369321, 2), (107, 2), (108, 3), (109, 3), (109, 1), (110, 1),
    (-690468697, 1), (-690468697, 2), (-690468697, 3), (970627951, 1), (970627951, 2), (970627951, 3),
    (502890411, 1), (502890411, 2), (502890411, 3), (647817011, 1), (647817011, 2), (647817011, 3),
    (-129544202, 2), (362653873, 1), (201, 3);
INSERT INTO CategoryData (PrefabId, CategoryId) VALUES
    (1473413892, 0), (101, 0), (102, 0), (103, 1), (104, 1), (105, 4), (106, 4), (1080369321, 5), (107, 6), (107, 5),
    (108, 3), (109, 2), (110, 2);
