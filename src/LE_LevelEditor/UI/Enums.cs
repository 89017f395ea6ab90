/*
 * Editor modes (terrain, object or none), plus four terrain tools for changing heights, smoothing
 * and painting textures.
 */
namespace LE_LevelEditor.UI
{
    public enum LE_EEditMode
    {
        TERRAIN,
        OBJECT,
        NONE
    }

    public enum LE_ETerrainEditMode
    {
        CHANGE_HEIGHT,
        CHANGE_HEIGHT_TO_TARGET_VALUE,
        SMOOTH_HEIGHT,
        DRAW_TEXTURE
    }
}
