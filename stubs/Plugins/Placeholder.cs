namespace Bugsnag { }
