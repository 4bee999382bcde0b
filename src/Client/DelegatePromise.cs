using RSG;

namespace coba.promise
{
    public delegate IPromise delegatePromise();
}
