/*
 * Defines three preset editor GUI sets, each made by OR-ing EditorGUI values and each adding to
 * the one before. Mini has the ruler and both scrollbars, Standard adds PanelV2 and PanelH1, and
 * Maximal also adds VertRuler and PanelV1.
 */
namespace FenleLor 

{
    public class GUIElements
    {
        public const EditorGUI Mini     = EditorGUI.wpguiRuler |
                                          EditorGUI.wpguiVertScrollBar |
                                          EditorGUI.wpguiHorzScrollBar;

        public const EditorGUI Standard = EditorGUI.wpguiRuler |
                                          EditorGUI.wpguiVertScrollBar |
                                          EditorGUI.wpguiHorzScrollBar |
                                          EditorGUI.wpguiPanelV2 |
                                          EditorGUI.wpguiPanelH1;

        /// <summary>
        /// Contains every value used by Mini and Standard, so AND-ing it with either of them gives
        /// that preset back unchanged.
        /// </summary>
        public const EditorGUI Maximal  = EditorGUI.wpguiRuler |
                                          EditorGUI.wpguiVertScrollBar |
                                          EditorGUI.wpguiHorzScrollBar |
                                          EditorGUI.wpguiVertRuler |
                                          EditorGUI.wpguiPanelV1 |
                                          EditorGUI.wpguiPanelV2 |
                                          EditorGUI.wpguiPanelH1;
    };
}
