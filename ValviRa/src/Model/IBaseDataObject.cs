/*
 * Minimal shape of a stored record: a string Id and a nullable DeletedAt timestamp.
 */
using System;

namespace ValviRa.Model {
    public interface IBaseDataObject {
        string Id { get; }
        DateTimeOffset? DeletedAt { get; }
    }
}
