namespace Kakera
{
    /// <summary>
    /// Вид смерти для PlayerHelper.Die: 0 - обычная, 1 - самоубийство, 2 - яд
    /// </summary>
    public static class ModeDead
    {
        public const int Base = 0;
    }
}
