/*
 * Fills a fixed list of sixteen menu labels with Spanish or English text once, at Start, according
 * to the settings singleton's language string. Each index is a fixed slot, so the Inspector order
 * of textos must match the order used in both methods, and the list needs at least sixteen
 * entries. Any language value other than the two exact lowercase strings leaves every label as
 * authored.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MMenuTraduccion : MonoBehaviour
{
    public List<TMP_Text> textos;

    private void Start()
    {
        Traducir();
    }

    private void Traducir()
    {
        if (SettingsGamemanagger.Instance.lenguage == "spanish")
        {
            AllSpanish();
        }
        if (SettingsGamemanagger.Instance.lenguage == "english")
        {
            AllEnglish();
        }
    }

    private void AllSpanish()
    {
        // Both methods write the same indices, so adding a label means adding it at the same index
        // in each.
        textos[0].text = "MODO HISTORIA";
        textos[1].text = "MODO ARCADE";
        textos[2].text = "CONFIGURACION";
        textos[3].text = "CONTROLES";
        textos[4].text = "SALIR";
        textos[5].text = "RESOLUCION";
        textos[6].text = "PANTALLA";
        textos[7].text = "VOLUMEN BGM";
        textos[8].text = "VOLUMEN SFX";
        textos[9].text = "TEXTURAS";
        textos[10].text = "SOMBRAS";
        textos[11].text = "AntiAliasing";
        textos[12].text = "VOLVER";
        textos[13].text = "DESEA SALIR?";
        textos[14].text = "VOLVER";
        textos[15].text = "SALIR";
    }

    private void AllEnglish()
    {
        textos[0].text = "STORY MODE";
        textos[1].text = "ARCADE MODE";
        textos[2].text = "SETTINGS";
        textos[3].text = "CONTROLS";
        textos[4].text = "QUIT";
        textos[5].text = "RESOLUTION";
        textos[6].text = "SCREEN";
        textos[7].text = "BGM VOLUME";
        textos[8].text = "SFX VOLUME";
        textos[9].text = "TEXTURES";
        textos[10].text = "SHADOWS";
        textos[11].text = "AntiAliasing";
        textos[12].text = "BACK";
        textos[13].text = "CLOSE THE GAME?";
        textos[14].text = "BACK";
        textos[15].text = "QUIT";
    }
}
