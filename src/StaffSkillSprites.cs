/*
 * Serializable per-occupation skill icon lists, each indexed by skill ID in
 * StaffPictureUtilities.GetSkillSprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StaffSkillSprites
{
    public List<Sprite> ScoutSkills = new List<Sprite>();
    public List<Sprite> TrainerSkills = new List<Sprite>();
    public List<Sprite> YouthTrainerSkills = new List<Sprite>();
    public List<Sprite> DoctorSkills = new List<Sprite>();
    public List<Sprite> PsychologistSkills = new List<Sprite>();
    public List<Sprite> SalesManagerSkills = new List<Sprite>();
}
