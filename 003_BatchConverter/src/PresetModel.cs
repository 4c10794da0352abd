 
 /*
  * Wraps one preset, with its name, the wrapped ZaltaRen preset and an optional link to an owning
  * EffectModel; two models are equal when their names match.
  */
 namespace BatchConverter
 {
     public class PresetModel : PropertyChangedBaseClass
     {
         private string m_name;
         private EffectModel m_owner;
         public EffectModel PresetOwnerEffect
         {
             get { return m_owner; }
             set
             {
                 if (m_owner != value)
                 {
                     m_owner = value;
                     RaisePropertyChanged(nameof(PresetOwnerEffect));
                 }
             }
         }
         public string Name
         {
             get { return m_name; }
             set
             {
                 if (m_name != value)
                 {
                     m_name = value;
                     RaisePropertyChanged(nameof(Name));
                 }
             }
         }
         public ZaltaRen.ISfGenericPreset SfPreset { get; set; }
         /// <summary>
         /// Without a wrapped preset, the name is a fixed placeholder.
         /// </summary>
         public PresetModel()
         {
             Name = "testpreset";
         }
         /// <summary>
         /// Name is read from the preset first, so a null preset throws before anything is set.
         /// </summary>
         public PresetModel(ZaltaRen.ISfGenericPreset preset)
         {
             Name = preset.Name;
             SfPreset = preset;
         }
         /// <summary>
         /// Presets of different effects that share a name are equal too.
         /// </summary>
         public override bool Equals(object obj)
         {
             PresetModel pM = obj as PresetModel;
             if (pM != null && pM.Name == Name)
                 return true;
             return false;
         }
         public override int GetHashCode()
         {
             return base.GetHashCode();
         }
 
     }
}
