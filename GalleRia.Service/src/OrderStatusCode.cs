/*
 * Order.OrderStatus value; a newly constructed Order defaults to Entered (0).
 */
namespace GalleRia.Service
{
    public enum OrderStatusCode
    {
        Entered = 0,
        Processed = 1
    }
}
