/*
 * The game's scenes; Scene.Load loads each by its name. The game starts at Loader.
 */
public enum Scenes
{
    Loader, MainMenu, SetUserNames, SelectCharacter, SelectLevel, MatchMakingRoom, GamePlay, AdScene
}
