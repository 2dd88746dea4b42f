// The game names the heroic event kind both HeroicMissionTypeID and HeroicMissionType.
global using HeroicMissionType = HeroicMissionTypeID;
