/*
 * Gives each game character one enum value for code to refer to.
 */
using UnityEngine;

//tamame character haee ke daryek bazi hastan begam ta bartasahun shavad
public enum CharacterType
{
    AsgharAgha, Anita, Mirza, Behrooz, Gisoo, Anahita, Heydar,
    AbbasAgha, Aghabozorg, Bahador, Hoda, Hoshangi, Khale, PesarBache, MesterZombie, Sosan

}
