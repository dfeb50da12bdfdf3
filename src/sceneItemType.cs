// A scene item is a power-up pickup (SceneItemListener gives it its PowerUpTypes).
public enum sceneItemType { PowerUp }
