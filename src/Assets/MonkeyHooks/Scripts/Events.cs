/*
 * Parameterless delegate types signal that lives or coins increased, without passing amounts.
 */
namespace IxmeNo.Event {
    public delegate void LivesIncremented();
    public delegate void CoinsIncremented();
}
