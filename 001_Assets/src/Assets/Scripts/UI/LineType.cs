/// <summary>
/// Tracé des lignes vers les enfants : droit ou brisé (coude orthogonal)
/// </summary>
public enum LineType
{
    droite,
    brisee
}
