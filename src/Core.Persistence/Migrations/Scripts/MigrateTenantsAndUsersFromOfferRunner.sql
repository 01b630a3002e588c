-- Target tables of MigrateTenantsAndUsersFromOfferRunner: tenants keep their OfferRunner
-- id and get a new uuid tenant_id; tenant users get a new uuid user_id and a user type,
-- once per tenant and email address.
CREATE TABLE IF NOT EXISTS tenants
(
    id integer NOT NULL PRIMARY KEY,
    tenant_id uuid NOT NULL UNIQUE,
    display_name text NOT NULL,
    api_key text NOT NULL,
    is_active boolean NOT NULL,
    revision_date_time_utc timestamp without time zone NOT NULL
);

CREATE TABLE IF NOT EXISTS tenant_users
(
    user_id uuid NOT NULL PRIMARY KEY,
    tenant_id uuid NOT NULL REFERENCES tenants (tenant_id),
    email_address text NOT NULL,
    password text NULL,
    display_name text NOT NULL,
    first_name text NOT NULL,
    last_name text NOT NULL,
    phone_number text NULL,
    is_active boolean NOT NULL,
    user_type text NOT NULL,
    revision_date_time_utc timestamp without time zone NOT NULL,
    UNIQUE (tenant_id, email_address)
);
